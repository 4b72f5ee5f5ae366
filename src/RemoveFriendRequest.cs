using SocialServiceLayer.Photon;

internal sealed class RemoveFriendRequest : FriendNameRequest, DeleteFriendRequest
{
    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.RemoveFriend;
    }
}
