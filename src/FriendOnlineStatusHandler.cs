using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class FriendOnlineStatusHandler : CallbackBase<IList<Friend>>, FriendsLoadedEvent
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.FriendStatusChanged;
    }

    protected override void HandleEvent(EventData eventData)
    {
        if (InviteRegistry.KnownFriends == null)
        {
            return;
        }
        string friendName = (string)eventData.Parameters[(byte)SocialParameterCode.UserName];
        bool online = (bool)eventData.Parameters[(byte)SocialParameterCode.IsOnline];
        Friend friend = InviteRegistry.KnownFriends.Find(f => f.GetName() == friendName);
        if (friend != null)
        {
            friend.SetOnline(online);
        }
        Invoke(InviteRegistry.KnownFriends.AsReadOnly());
    }
}
