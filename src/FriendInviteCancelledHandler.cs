/*
 * Handles the friend-invite-cancelled social event by reading the friend name from parameter 1 and
 * removing the first matching Friend from InviteRegistry.KnownFriends. It then passes that name
 * and a read-only view of the remaining list to the callback registered through RegisterListener.
 */
using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

sealed class FriendInviteCancelledHandler : CallbackBase<NamedItemList>, IFriendInviteEvents, IEventHandler<NamedItemList>, IEventReceiver
{
    public FriendInviteCancelledHandler()
    {
    }

    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.FriendInviteCancelled;
    }

    protected override void HandleEvent(EventData eventData)
    {
        string friendName = (string)eventData.Parameters[1];
        Friend friend = InviteRegistry.KnownFriends.Find(f => f.GetName() == friendName);
        // With no matching name the list stays as it is, yet the callback below still runs.
        if (friend != null)
        {
            InviteRegistry.KnownFriends.Remove(friend);
        }
        var invites = new NamedItemList(friendName, InviteRegistry.KnownFriends.AsReadOnly());
        Invoke(invites);
    }

    internal void RegisterListener(Action<NamedItemList> listener)
    {
        SetCallback(listener);
    }
}
