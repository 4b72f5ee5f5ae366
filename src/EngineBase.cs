using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

internal abstract class EngineBase : GuardedEventHandler
{
    public abstract ChatEventCode EventCode();

    protected abstract void OnEventReceived(EventData eventData);

    protected sealed override void HandleEvent(EventData eventData)
    {
        OnEventReceived(eventData);
    }
}
