using ExitGames.Client.Photon;

internal sealed class PopupComponent : PhotonCallbackEventHandler<string>, PopupDescriptor, IEventHandler<string>
{
    public override int GetHandledEventCode()
    {
        return 2;
    }

    protected override void HandleEvent(EventData eventData)
    {
        object text;
        this.achm(eventData.Parameters.TryGetValue(2, out text) ? (string)text : string.Empty);
    }
}
