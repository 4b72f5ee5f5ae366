using ExitGames.Client.Photon;

internal sealed class PopupComponent : bxi<string>, PopupDescriptor, IEventHandler<string>
{
    public override int __n0f055daeda7817085c4ff74c()
    {
        return 2;
    }

    protected override void HandleEvent(EventData eventData)
    {
        object text;
        this.achm(eventData.Parameters.TryGetValue(2, out text) ? (string)text : string.Empty);
    }
}
