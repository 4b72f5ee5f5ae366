internal interface IEventFilter : IEventHandler<string>
{
}
