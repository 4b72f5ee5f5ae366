using ExitGames.Client.Photon;

internal sealed class StringEventHandler : PhotonEventListener<string>, IEventHandler<string>, IPhotonEventListener, IEventReceiver
{
    public StringEventHandler()
    {
    }

    public override int GetEventCode()
    {
        return 6;
    }

    protected override void HandleEvent(EventData a)
    {
        string text = string.Empty;
        this.NotifyListeners(text);
    }
}
