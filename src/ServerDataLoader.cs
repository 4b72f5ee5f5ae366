using System;
using Mothership;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class ServerDataLoader : EarningsClaimService, IWaitForFrameworkInitialization
{
    internal Action<long> LoadCompleted;

    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }

    [Inject]
    public IGameObjectFactory GameObjectFactory { private get; set; }

    [Inject]
    public LoadingIconPresenter LoadingIcon { private get; set; }

    public void OnFrameworkInitialized()
    {
        Load(null);
    }

    public void AddLoadListener(Action<long> onLoaded)
    {
        LoadCompleted += onLoaded;
        LoadWithoutCache(onLoaded);
    }

    public void RemoveLoadListener(Action<long> onLoaded)
    {
        LoadCompleted -= onLoaded;
    }

    public void LoadWithoutCache(Action<long> onLoaded)
    {
        LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518548559));

        IServiceRequest request = RequestFactory.Create<EarningsRequest, bool>(false).SetAnswer(new ServiceAnswer<long>(earnings =>
        {
            LoadingIcon.NotifyLoadingDone();
            if (onLoaded != null)
            {
                onLoaded(earnings);
            }
        }, OnLoadFailed));
        request.Execute();
    }

    public void Load(Action<long> onLoaded = null)
    {
        LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518548559));

        IServiceRequest request = RequestFactory.Create<EarningsRequest, bool>(true).SetAnswer(new ServiceAnswer<long>(earnings =>
        {
            LoadingIcon.NotifyLoadingDone();

            if (LoadCompleted != null)
            {
                LoadCompleted(earnings);
            }

            if (onLoaded != null)
            {
                onLoaded(earnings);
            }
        }, OnLoadFailed));
        request.Execute();
    }

    private void OnLoadFailed(ServiceBehaviour behaviour)
    {
        LoadingIcon.NotifyLoadingDone();

        ErrorWindow.ShowErrorWindow(new GenericErrorData(behaviour.errorTitle, behaviour.errorBody,
            StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518576671)), behaviour.alternativeText,
            () =>
            {
                LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518548559));
                behaviour.MainBehaviour();
            }, behaviour.Alternative), null, true);
    }
}
