/// <summary>
/// Gives access to a Dispatcher keyed by int, whose holder type is this same interface.
/// </summary>
internal interface IDispatcherHolder
{
    Dispatcher<IDispatcherHolder, int> GetDispatcher();
}
