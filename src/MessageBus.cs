internal interface MessageBus
{
    void Shutdown();
}
