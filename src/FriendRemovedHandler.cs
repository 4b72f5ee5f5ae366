using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class FriendRemovedHandler : CallbackBase<NamedItemList>, InviteSentEvent
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.FriendRemoved;
    }

    protected override void HandleEvent(EventData eventData)
    {
        string friendName = (string)eventData.Parameters[(byte)SocialParameterCode.UserName];
        if (InviteRegistry.roe != null)
        {
            InviteRegistry.roe.RemoveAll(f => f.GetName() == friendName);
        }
        IList<Friend> friends = InviteRegistry.roe != null ? (IList<Friend>)InviteRegistry.roe.AsReadOnly() : new List<Friend>();
        Invoke(new NamedItemList(friendName, friends));
    }
}
