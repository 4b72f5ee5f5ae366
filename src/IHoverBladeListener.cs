/// <summary>
/// Turns functional behaviour on or off with a single flag.
/// </summary>
internal interface IHoverBladeListener
{
    void SetFunctionalsEnabled(bool enabled);
}
