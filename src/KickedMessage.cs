internal interface KickedMessage : IEventHandler<string>
{
}
