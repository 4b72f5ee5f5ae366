using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

sealed class FriendInviteAcceptedHandler : CallbackBase<NamedItemList>, IFriendEventHandler, IEventHandler<NamedItemList>, IEventReceiver
{
    public override SocialEventCode EventCode()
    {
        return SocialEventCode.FriendInviteAccepted;
    }

    protected override void OnEvent(EventData eventData)
    {
        var friendName = (string)eventData.Parameters[1];

        Friend friend = InviteRegistry.roe.Find(f => f.heu() == friendName);
        if (friend != null)
        {
            friend.hey(FriendStatus.Accepted);
            friend.hex(true);
        }

        var friendList = new NamedItemList(friendName, InviteRegistry.roe.AsReadOnly());
        Invoke(friendList);
    }

    internal void AddListener(Action<NamedItemList> callback)
    {
        SetCallback(callback);
    }
}
