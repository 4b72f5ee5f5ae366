using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonInviteDeclinedHandler : SocialCallbackBase<string, string[]>, zs
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonInviteDeclined;
    }

    protected override void HandleEvent(EventData eventData)
    {
        string memberName = (string)eventData.Parameters[(byte)SocialParameterCode.UserName];
        if (InviteRegistry.ActivePlatoon.IsCustom() && InviteRegistry.ActivePlatoon.ContainsItem(memberName))
        {
            InviteRegistry.ActivePlatoon.RemoveItem(memberName);
        }
        Invoke(memberName, PlatoonDataParser.ParseInvites(eventData.Parameters));
    }
}
