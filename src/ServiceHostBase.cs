using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal abstract class ServiceHostBase : IResponseListener
{
    private readonly IRegistrationInstaller _installer;
    private readonly CommandRouterBase _router;
    private readonly List<PhotonEventHandler> _handlers = new List<PhotonEventHandler>();

    protected ServiceHostBase(IRegistrationInstaller installer, CommandRouterBase router)
    {
        _installer = installer;
        _router = router;
        _router.AddObserver(this);
    }

    public THandler Subscribe<THandler, TData>(Action<TData> callback) where THandler : IEventHandler<TData>
    {
        THandler handler = _installer.Register<THandler, TData>(callback);
        if (handler is PhotonEventHandler)
        {
            _handlers.Add(handler as PhotonEventHandler);
        }
        return handler;
    }

    public bool Dispatch(EventData eventData)
    {
        bool handled = false;
        foreach (PhotonEventHandler handler in _handlers.ToArray())
        {
            if (handler.GetHandledEventCode() == eventData.Code)
            {
                handler.Dispatch(eventData);
                handled = true;
            }
        }
        return handled;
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
