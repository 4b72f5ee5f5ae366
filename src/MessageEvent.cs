using ExitGames.Client.Photon;

internal sealed class MessageEvent : PhotonCallbackEventHandler<string>, ConnectionLostMessage, IEventHandler<string>
{
    public override int GetHandledEventCode()
    {
        return 4;
    }

    protected override void HandleEvent(EventData eventData)
    {
        object message;
        this.achm(eventData.Parameters.TryGetValue(2, out message) ? (string)message : string.Empty);
    }
}
