internal interface ConnectionLostMessage : IEventHandler<string>
{
}
