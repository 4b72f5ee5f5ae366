/*
 * Handles the friend-invite-accepted social event. It reads the friend's name from parameter 1,
 * marks the matching known friend as accepted and online, and passes the name with a read-only
 * view of the whole known-friend list to the registered callback.
 */
using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

sealed class FriendInviteAcceptedHandler : CallbackBase<NamedItemList>, IFriendEventHandler, IEventHandler<NamedItemList>, IEventReceiver
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.FriendInviteAccepted;
    }

    protected override void HandleEvent(EventData eventData)
    {
        var friendName = (string)eventData.Parameters[1];

        Friend friend = InviteRegistry.KnownFriends.Find(f => f.GetName() == friendName);
        if (friend != null)
        {
            friend.SetPresence(FriendStatus.Accepted);
            friend.SetOnline(true);
        }

        // The callback runs even when no known friend matched the name, so listeners still get the
        // current list.
        var friendList = new NamedItemList(friendName, InviteRegistry.KnownFriends.AsReadOnly());
        Invoke(friendList);
    }

    internal void AddListener(Action<NamedItemList> callback)
    {
        SetCallback(callback);
    }
}
