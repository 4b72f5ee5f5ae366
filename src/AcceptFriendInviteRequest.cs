using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class AcceptFriendInviteRequest : FriendNameRequest, AcceptInviteRequest
{
    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.AcceptFriend;
    }

    protected override IList<Friend> ParseResponse(OperationResponse response)
    {
        Friend friend = InviteRegistry.KnownFriends.Find(f => f.GetName() == _userName);
        if (friend == null)
        {
            friend = new Friend(_userName, FriendStatus.Accepted);
            InviteRegistry.KnownFriends.Add(friend);
        }
        friend.SetPresence(FriendStatus.Accepted);
        object online;
        if (response.Parameters != null && response.Parameters.TryGetValue((byte)SocialParameterCode.IsOnline, out online))
        {
            friend.SetOnline((bool)online);
        }
        return InviteRegistry.KnownFriends.AsReadOnly();
    }
}
