/// <summary>
/// Runs a robot shop purchase through its dialogs and the server call. StartPurchase checks for a
/// free garage slot, stores the pending transaction and loads the balance. OnBalanceReceived works
/// out the full or subsidised cost and shows either a not-enough-money dialog or a confirmation.
/// Confirming sends a PurchaseRequest, and on success every registered listener gets the item's
/// transaction info and the result. BindView must be called before any of this, because each step
/// uses the bound view, and later callbacks all read the stored pending transaction.
/// </summary>
internal sealed class RobotShopTransactionPresenter {
    private PendingTransaction pendingTransaction;
    private Mothership.RobotShopTransactionView view;
    private System.Action<TransactionInfo, RobotShopTransactionResult> transactionCompleted;
    private EarningsClaimService balanceService;
    private Svelto.ServiceLayer.IServiceRequestFactory serviceRequestFactory;
    private GameStateStore gameStateStore;
    private Svelto.Factories.IGameObjectFactory gameObjectFactory;
    private Mothership.LoadingIconPresenter loadingIcon;
    private GarageSlotPresenter currencyProvider;
    /// <summary>
    /// Synchronized locks on this instance, so concurrent listener adds and removes are applied one
    /// at a time.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    internal void AddTransactionListener(System.Action<TransactionInfo, RobotShopTransactionResult> listener) {
        transactionCompleted += listener;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    internal void RemoveTransactionListener(System.Action<TransactionInfo, RobotShopTransactionResult> listener) {
        transactionCompleted -= listener;
    }
    /// <summary>
    /// The IoC container fills these dependencies through their setters. CurrencyProvider is the
    /// only one whose getter is also visible outside.
    /// </summary>
    [Svelto.IoC.Inject]
    internal EarningsClaimService BalanceService {
        private get {
            return balanceService;
        }
        set {
            balanceService = value;
        }
    }
    [Svelto.IoC.Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory {
        private get {
            return serviceRequestFactory;
        }
        set {
            serviceRequestFactory = value;
        }
    }
    [Svelto.IoC.Inject]
    internal GameStateStore GameStateStore {
        private get {
            return gameStateStore;
        }
        set {
            gameStateStore = value;
        }
    }
    [Svelto.IoC.Inject]
    internal Svelto.Factories.IGameObjectFactory GameObjectFactory {
        private get {
            return gameObjectFactory;
        }
        set {
            gameObjectFactory = value;
        }
    }
    [Svelto.IoC.Inject]
    internal Mothership.LoadingIconPresenter LoadingIcon {
        private get {
            return loadingIcon;
        }
        set {
            loadingIcon = value;
        }
    }
    [Svelto.IoC.Inject]
    internal GarageSlotPresenter CurrencyProvider {
        get {
            return currencyProvider;
        }
        set {
            currencyProvider = value;
        }
    }
    public void BindView(Mothership.RobotShopTransactionView transactionView) {
        view = transactionView;
        transactionView.OnConfirmEvent += new System.Action(OnConfirm);
        transactionView.OnCancelEvent += new System.Action(OnCancel);
        transactionView.OnCloseEvent += new System.Action(OnClose);
        // The purchase button restarts the flow for the same shop item as a SUBSIDISED_COST
        // transaction with a default DateTime, so the slot and balance checks run again. It reads
        // the shop item from the current pendingTransaction, so a purchase must already have
        // started.
        transactionView.OnPurchaseEvent += new System.Action(() => {
            view.CloseAllDialogs();
            PendingTransaction transaction = new PendingTransaction(Mothership.RobotShopTransactionType.SUBSIDISED_COST, pendingTransaction.GetShopItem(), default(System.DateTime));
            StartPurchase(transaction);
        } );
    }
    public void StartPurchase(PendingTransaction transaction) {
        // The purchase proceeds only while the used slot count is below the maximum. For example,
        // 5 of 5 shows the too-many-slots dialog with 5. The pending transaction is replaced only
        // when the check passes.
        uint maxSlots = CurrencyProvider.GetMaxSlotCount();
        if (CurrencyProvider.GetSlotCount() < maxSlots) {
            pendingTransaction = transaction;
            BalanceService.Load(new System.Action<long>(OnBalanceReceived));
        } else {
            view.ShowTooManySlotsDialog(maxSlots);
        }
    }
    public void ShowIllegalUpload(System.Collections.Generic.List<Mothership.SunkCube> sunkCubes) {
        view.ShowIllegalCubeUploadDialog(sunkCubes);
    }
    private void OnBalanceReceived(long balance) {
        // For any other transaction type the cost stays 0, so it counts as affordable and neither
        // confirmation dialog is shown.
        uint cost = 0u;
        if (pendingTransaction.GetTransactionType() == Mothership.RobotShopTransactionType.FULL_COST) {
            cost = pendingTransaction.GetShopItem().GetFullCost();
        } else if (pendingTransaction.GetTransactionType() == Mothership.RobotShopTransactionType.SUBSIDISED_COST) {
            cost = pendingTransaction.GetShopItem().GetSubsidisedCost();
        }
        // The uint cost is widened to long for the comparison. For example, a cost of 1200 against
        // a balance of 1000 shows the not-enough-money dialog with 1200.
        bool canAfford = cost <= balance;
        if (!canAfford) {
            view.ShowNotEnoughMoneyDialog(cost);
        } else if (pendingTransaction.GetTransactionType() == Mothership.RobotShopTransactionType.FULL_COST) {
            view.ShowBuyFullCostConfirmationDialog(cost);
        } else if (pendingTransaction.GetTransactionType() == Mothership.RobotShopTransactionType.SUBSIDISED_COST) {
            view.ShowSunkCostConfirmationDialog(cost, pendingTransaction.GetShopItem().GetSunkCostDetails());
        }
    }
    private void OnConfirm() {
        view.CloseAllDialogs();
        SendPurchaseRequest();
    }
    private void SendPurchaseRequest() {
        PurchaseRequestData2 requestData = new PurchaseRequestData2();
        requestData.SetTransactionType(pendingTransaction.GetTransactionType());
        requestData.SetItemId(pendingTransaction.GetShopItem().GetTransactionInfo().GetId());
        LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518534974));
        PurchaseRequest request = ServiceRequestFactory.Create<PurchaseRequest, PurchaseRequestData2>(requestData);
        // On a service failure, an empty alternative action labelled with a localized string is
        // registered, the error window is shown with OnRetry, and the loading icon is dismissed.
        request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<RobotShopTransactionResult>(new System.Action<RobotShopTransactionResult>(OnPurchaseCompleted), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>((Svelto.ServiceLayer.ServiceBehaviour behaviour) => {
            behaviour.SetAlternativeBehaviour(new System.Action(() => {
            } ), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518578157)));
            ErrorWindow.ShowServiceErrorWindow(behaviour, new System.Action(OnRetry));
            LoadingIcon.NotifyLoadingDone();
        } )));
        request.Execute();
    }
    /// <summary>
    /// Cancelling or closing only closes the dialogs. The pending transaction stays in place for a
    /// later purchase event.
    /// </summary>
    private void OnCancel() {
        view.CloseAllDialogs();
    }
    private void OnClose() {
        view.CloseAllDialogs();
    }
    /// <summary>
    /// The loading icon is cleared whether or not any listener is registered.
    /// </summary>
    private void OnPurchaseCompleted(RobotShopTransactionResult result) {
        if (transactionCompleted != null) {
            transactionCompleted.Invoke(pendingTransaction.GetShopItem().GetTransactionInfo(), result);
        }
        LoadingIcon.NotifyLoadingDone();
    }
    /// <summary>
    /// Only shows the loading icon again; it sends nothing itself.
    /// </summary>
    private void OnRetry() {
        LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518534974));
    }
}
