/// <summary>
/// Receives a timed notice together with an untyped data object, which implementers must cast
/// themselves.
/// </summary>
internal interface ChatModule
{
    void InvokeHandler(TimedNotice notice, object data);
}
