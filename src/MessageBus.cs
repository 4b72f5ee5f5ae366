internal interface MessageBus : IResponseListener
{
    void Shutdown();
}
