/*
 * Service host that also registers each subscribed handler that is an EngineBase as an event
 * receiver on the shared ChatPeer. It remembers each one so Shutdown can unregister all of them
 * before the base shuts down. Handlers of other types pass through unchanged.
 */
using System;
using System.Collections.Generic;

internal sealed class SessionBridge : ServiceHostBase, IMessageListener, IResponseListener, MessageBus
{
    private readonly List<EngineBase> _receivers = new List<EngineBase>();

    public SessionBridge(IRegistrationInstaller criticalDataMapper) : base(criticalDataMapper, SharedContext.GetInstance().GetItems())
    {
    }

    /// <summary>
    /// Declared with new, so a call through a base-typed reference skips the receiver registration.
    /// </summary>
    public new THandler Subscribe<THandler, TData>(Action<TData> callback) where THandler : IEventHandler<TData>
    {
        THandler handler = base.Subscribe<THandler, TData>(callback);
        EngineBase receiver = handler as EngineBase;
        if (receiver != null)
        {
            _receivers.Add(receiver);
            ((ChatPeer)SharedContext.GetInstance().GetItems()).AddEventReceiver(receiver);
        }
        return handler;
    }

    public new void Shutdown()
    {
        foreach (EngineBase receiver in _receivers)
        {
            ((ChatPeer)SharedContext.GetInstance().GetItems()).RemoveEventReceiver(receiver);
        }
        _receivers.Clear();
        base.Shutdown();
    }
}
