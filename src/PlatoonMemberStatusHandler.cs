using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonMemberStatusHandler : CallbackBase<ItemGroup2>, IPlatoonMemberStatusHandler
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonMemberStatusChanged;
    }

    protected override void HandleEvent(EventData eventData)
    {
        string memberName = (string)eventData.Parameters[(byte)SocialParameterCode.UserName];
        auj.auk status = (auj.auk)(int)eventData.Parameters[(byte)SocialParameterCode.Status];
        if (InviteRegistry.ActivePlatoon.IsCustom() && InviteRegistry.ActivePlatoon.ContainsItem(memberName))
        {
            InviteRegistry.ActivePlatoon.ReplaceItem(memberName, status);
        }
        Invoke((ItemGroup2)InviteRegistry.ActivePlatoon.Clone());
    }
}
