using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class FriendListRefreshedHandler : CallbackBase<IList<Friend>>, FriendsRefreshEvent
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.FriendListChanged;
    }

    protected override void HandleEvent(EventData eventData)
    {
        Friend[] friends = (Friend[])eventData.Parameters[(byte)SocialParameterCode.FriendList];
        InviteRegistry.cachedFriends = new List<Friend>(friends);
        Invoke(InviteRegistry.cachedFriends.AsReadOnly());
    }
}
