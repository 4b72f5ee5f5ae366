using Svelto.ServiceLayer;

internal sealed class RewardSource : ServiceRequestFactory, IRewardSource
{
    public RewardSource()
    {
        AddRelation<FriendsListRequest, FetchItemListRequest>();
        AddRelation<SendFriendInviteRequest, FriendListRequest>();
        AddRelation<AcceptInviteRequest, AcceptFriendInviteRequest>();
        AddRelation<CancelInviteRequest, RemovePendingInviteRequest>();
        AddRelation<WithdrawInviteRequest, WithdrawFriendInviteRequest>();
        AddRelation<DeleteFriendRequest, RemoveFriendRequest>();
        AddRelation<PlatoonRequest, PlatoonDataRequest>();
        AddRelation<IRefreshPlatoonRequest, RefreshPlatoonRequest>();
        AddRelation<IGroupInviteRequest, GroupInviteRequest>();
        AddRelation<IAcceptPlatoonInviteRequest, AcceptPlatoonInviteRequest>();
        AddRelation<ui, DeclinePlatoonInviteRequest>();
        AddRelation<ILeavePlatoonRequest, LeavePlatoonRequest>();
        AddRelation<py, PlatoonInvitesRequest>();
        AddRelation<ISetPlatoonMemberStatusRequest, SetPlatoonMemberStatusRequest>();
        AddRelation<IKickFromPlatoonRequest, KickFromPlatoonRequest>();
        AddRelation<IResetMachineStateRequest, ResetMachineStateRequest>();
    }
}
