using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonMemberJoinedHandler : CallbackBase<ItemGroup2>, IPlatoonMemberJoinedHandler
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonInviteAccepted;
    }

    protected override void HandleEvent(EventData eventData)
    {
        InviteRegistry.ActivePlatoon = PlatoonDataParser.ParsePlatoon(eventData.Parameters);
        Invoke((ItemGroup2)InviteRegistry.ActivePlatoon.Clone());
    }
}
