using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonMemberJoinedHandler : CallbackBase<ItemGroup2>, cdz
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonInviteAccepted;
    }

    protected override void HandleEvent(EventData eventData)
    {
        InviteRegistry.rog = PlatoonDataParser.ParsePlatoon(eventData.Parameters);
        Invoke((ItemGroup2)InviteRegistry.rog.Clone());
    }
}
