using SocialServiceLayer.Photon;

internal sealed class WithdrawFriendInviteRequest : FriendNameRequest, WithdrawInviteRequest
{
    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.CancelInvite;
    }
}
