internal sealed class SessionBridge : ServiceHostBase, IMessageListener, IResponseListener, MessageBus
{
    public SessionBridge(IRegistrationInstaller criticalDataMapper) : base(criticalDataMapper, SharedContext.GetInstance().GetItems())
    {
    }
}
