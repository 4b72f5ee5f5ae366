using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class SocialSession : FriendsSession
{
    private static readonly List<SocialSession> _openSessions = new List<SocialSession>();
    private static bool _connected;

    private readonly IRegistrationInstaller _installer;
    private readonly CommandRouterBase _router;
    private readonly Dictionary<SocialEventCode, List<SocialEventHandlerBase>> _handlers = new Dictionary<SocialEventCode, List<SocialEventHandlerBase>>();
    private Action _onConnected;
    private Action _onDisconnected;

    public SocialSession(IRegistrationInstaller installer, CommandRouterBase router)
    {
        _installer = installer;
        _router = router;
        if (_router != null)
        {
            _router.AddObserver(this);
        }
        _openSessions.Add(this);
    }

    public static void DispatchEvent(EventData eventData)
    {
        foreach (SocialSession session in _openSessions.ToArray())
        {
            session.OnEvent(eventData);
        }
    }

    public static void SetConnected(bool connected)
    {
        if (_connected == connected)
        {
            return;
        }
        _connected = connected;
        foreach (SocialSession session in _openSessions.ToArray())
        {
            Action listeners = connected ? session._onConnected : session._onDisconnected;
            if (listeners != null)
            {
                listeners();
            }
        }
    }

    public THandler Subscribe<THandler, TData>(Action<TData> callback) where THandler : IEventHandler<TData>
    {
        THandler handler = _installer.Register<THandler, TData>(callback);
        Track(handler);
        return handler;
    }

    public TListener Register<TListener>(Action callback) where TListener : ICompletionNotifier
    {
        TListener listener = _installer.Register<TListener>(callback);
        Track(listener);
        return listener;
    }

    public TListener Register<TListener, TData1, TData2>(Action<TData1, TData2> callback) where TListener : ICallbackSource<TData1, TData2>
    {
        TListener listener = _installer.Register<TListener, TData1, TData2>(callback);
        Track(listener);
        return listener;
    }

    public void AddConnectedListener(Action listener)
    {
        _onConnected += listener;
    }

    public void AddDisconnectedListener(Action listener)
    {
        _onDisconnected += listener;
    }

    public bool IsConnected()
    {
        return _connected;
    }

    public void OnEvent(EventData eventData)
    {
        List<SocialEventHandlerBase> handlers;
        if (!_handlers.TryGetValue((SocialEventCode)eventData.Code, out handlers))
        {
            return;
        }
        foreach (SocialEventHandlerBase handler in handlers.ToArray())
        {
            handler.Dispatch(eventData);
        }
    }

    public void Shutdown()
    {
        if (_router != null)
        {
            _router.RemoveObserver(this);
        }
        _handlers.Clear();
        _onConnected = null;
        _onDisconnected = null;
        _openSessions.Remove(this);
    }

    private void Track(object receiver)
    {
        SocialEventHandlerBase handler = receiver as SocialEventHandlerBase;
        if (handler == null)
        {
            return;
        }
        List<SocialEventHandlerBase> handlers;
        if (!_handlers.TryGetValue(handler.GetEventCode(), out handlers))
        {
            handlers = new List<SocialEventHandlerBase>();
            _handlers.Add(handler.GetEventCode(), handlers);
        }
        handlers.Add(handler);
    }
}
