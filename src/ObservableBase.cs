using ExitGames.Client.Photon;

internal abstract class ObservableBase : GuardedEventHandler
{
    public abstract LoginResult GetState();

    protected abstract void HandleRoomEvent(EventData eventData);

    protected sealed override void HandleEvent(EventData eventData)
    {
        HandleRoomEvent(eventData);
    }
}
