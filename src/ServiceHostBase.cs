using System;

internal abstract class ServiceHostBase : IResponseListener
{
    private readonly IRegistrationInstaller _installer;
    private readonly CommandRouterBase _router;

    protected ServiceHostBase(IRegistrationInstaller installer, CommandRouterBase router)
    {
        _installer = installer;
        _router = router;
        _router.AddObserver(this);
    }

    public THandler Subscribe<THandler, TData>(Action<TData> callback) where THandler : IEventHandler<TData>
    {
        return _installer.Register<THandler, TData>(callback);
    }

    public TListener Register<TListener>(Action callback) where TListener : ICompletionNotifier
    {
        return _installer.Register<TListener>(callback);
    }

    public TListener Register<TListener, TData1, TData2>(Action<TData1, TData2> callback) where TListener : ICallbackSource<TData1, TData2>
    {
        return _installer.Register<TListener, TData1, TData2>(callback);
    }

    public void Shutdown()
    {
        _router.RemoveObserver(this);
    }
}
