/// <summary>
/// Receives state changes and ignores them, because OnStateChanged has an empty body.
/// </summary>
internal sealed class NullEventHandler : GameSystemBase
{
    public void OnStateChanged(bool enabled)
    {
    }
}
