internal interface IStringHandler<T> : IEventHandler<T>
{
}
