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
        if (InviteRegistry.KnownFriends != null)
        {
            InviteRegistry.KnownFriends.RemoveAll(f => f.GetName() == friendName);
        }
        IList<Friend> friends = InviteRegistry.KnownFriends != null ? (IList<Friend>)InviteRegistry.KnownFriends.AsReadOnly() : new List<Friend>();
        Invoke(new NamedItemList(friendName, friends));
    }
}
