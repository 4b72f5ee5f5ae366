using ExitGames.Client.Photon;

internal sealed class MessageEvent : bxi<string>, ConnectionLostMessage, IEventHandler<string>
{
    public override int __n0f055daeda7817085c4ff74c()
    {
        return 4;
    }

    protected override void HandleEvent(EventData eventData)
    {
        object message;
        this.achm(eventData.Parameters.TryGetValue(2, out message) ? (string)message : string.Empty);
    }
}
