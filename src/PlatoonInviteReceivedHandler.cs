using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonInviteReceivedHandler : SocialCallbackBase<string, string[]>, IPlatoonInviteReceivedHandler
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonInviteReceived;
    }

    protected override void HandleEvent(EventData eventData)
    {
        string inviter = (string)eventData.Parameters[(byte)SocialParameterCode.UserName];
        Invoke(inviter, PlatoonDataParser.ParseInvites(eventData.Parameters));
    }
}
