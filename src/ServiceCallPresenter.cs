/// <summary>
/// Wraps caller callbacks in small handler objects that hold the actions and a reference back to
/// this presenter. RunServiceRequest sends a PlatoonRequest through the injected IRewardSource and,
/// when the answer arrives, calls onSuccess; service errors go to
/// ErrorWindow.ShowServiceErrorWindow. ExecuteOnCube and InvokeFirstAction run their first action
/// straight away when it is not null. ShowErrorDialog shows a localized dialog whose retry button
/// first executes a ServiceCallCommand and then runs the caller's retry action.
/// </summary>
internal sealed class ServiceCallPresenter {
    private InfoDialogPresenter errorDialog;
    private IRewardSource serviceLocator;
    private CommandBuilder commandBuilder;
    [Svelto.IoC.Inject]
    public InfoDialogPresenter ErrorDialog {
        private get {
            return errorDialog;
        }
        set {
            errorDialog = value;
        }
    }
    [Svelto.IoC.Inject]
    public IRewardSource ServiceLocator {
        private get {
            return serviceLocator;
        }
        set {
            serviceLocator = value;
        }
    }
    [Svelto.IoC.Inject]
    public CommandBuilder CommandBuilder {
        private get {
            return commandBuilder;
        }
        set {
            commandBuilder = value;
        }
    }
    public void ExecuteOnCube(CubeTypeID cubeType, System.Action onComplete) {
        // The handler stores onComplete and this presenter, and the action then runs at once.
        // cubeType is not read.
        ServiceCallPresenter.PurchaseResponseHandler handler = new ServiceCallPresenter.PurchaseResponseHandler();
        handler.onPurchase = onComplete;
        handler.owner = this;
        if (handler.onPurchase != null) {
            handler.onPurchase.Invoke();
        }
    }
    public void InvokeFirstAction(System.Collections.Generic.Dictionary<uint, uint> items, System.Action first, System.Action second) {
        // Only first is run. items and second are not read.
        if (first != null) {
            first.Invoke();
        }
    }
    public void RunServiceRequest(System.Action onSuccess, System.Action onFailure) {
        ServiceCallPresenter.ServiceResponseHandler handler = new ServiceCallPresenter.ServiceResponseHandler();
        handler.onSuccess = onSuccess;
        handler.onFailure = onFailure;
        handler.owner = this;
        RequestPlatoon(new System.Action<ItemGroup2>(handler.HandleResponse));
    }
    private void ShowErrorDialog(System.Action onRetry, System.Action onCancel, string titleKey, string bodyKey) {
        GenericErrorData errorData;
        ServiceCallPresenter.ErrorRetryHandler handler = new ServiceCallPresenter.ErrorRetryHandler();
        handler.onRetry = onRetry;
        handler.onCancel = onCancel;
        handler.owner = this;
        // The title and body come from the given keys, and the two button labels come from
        // resolved keys. The buttons are wired to the handler's retry and cancel methods.
        errorData = new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(titleKey), StringTableBase<StringTable>.Instance.GetString(bodyKey), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518549588)), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518549593)), new System.Action(handler.RetryAndNotify), new System.Action(handler.InvokeCancel));
        ErrorDialog.ShowError(errorData);
    }
    /// <summary>
    /// ServiceLocator must also implement IServiceRequestFactory, or this cast throws
    /// InvalidCastException.
    /// </summary>
    private void RequestPlatoon(System.Action<ItemGroup2> onResponse) {
        ((Svelto.ServiceLayer.IServiceRequestFactory)ServiceLocator).Create<PlatoonRequest>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<ItemGroup2>(onResponse, new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(ErrorWindow.ShowServiceErrorWindow))).Execute();
    }
    private sealed class ErrorRetryHandler {
        internal System.Action onRetry;
        internal System.Action onCancel;
        internal ServiceCallPresenter owner;
        /// <summary>
        /// The ServiceCallCommand executes before the caller's retry action runs.
        /// </summary>
        internal void RetryAndNotify() {
            owner.CommandBuilder.Build<ServiceCallCommand>().Execute();
            if (onRetry != null) {
                onRetry.Invoke();
            }
        }
        internal void InvokeCancel() {
            if (onCancel != null) {
                onCancel.Invoke();
            }
        }
    }
    private sealed class ServiceResponseHandler {
        internal System.Action onSuccess;
        internal System.Action onFailure;
        internal ServiceCallPresenter owner;
        /// <summary>
        /// onSuccess runs, when set, whether or not the platoon is custom. onFailure is never
        /// called here.
        /// </summary>
        internal void HandleResponse(ItemGroup2 platoon) {
            if (platoon.IsCustom()) {
                if (onSuccess != null) {
                    onSuccess.Invoke();
                }
            } else if (onSuccess != null) {
                onSuccess.Invoke();
            }
        }
    }
    private sealed class PurchaseResponseHandler {
        internal System.Action onPurchase;
        internal ServiceCallPresenter owner;
        /// <summary>
        /// A custom platoon shows an error dialog that uses onPurchase as its retry action and has
        /// no cancel action. Otherwise onPurchase runs directly.
        /// </summary>
        internal void HandleServiceResponse(ItemGroup2 platoon) {
            if (platoon.IsCustom()) {
                owner.ShowErrorDialog(onPurchase, null, StringResolver.ResolveString(1518549636), StringResolver.ResolveString(1518549621));
            } else if (onPurchase != null) {
                onPurchase.Invoke();
            }
        }
    }
}
