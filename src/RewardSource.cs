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
        AddRelation<afk, RefreshPlatoonRequest>();
        AddRelation<aus, GroupInviteRequest>();
        AddRelation<cez, AcceptPlatoonInviteRequest>();
        AddRelation<ui, DeclinePlatoonInviteRequest>();
        AddRelation<ary, LeavePlatoonRequest>();
        AddRelation<py, PlatoonInvitesRequest>();
        AddRelation<azh, SetPlatoonMemberStatusRequest>();
        AddRelation<ccs, KickFromPlatoonRequest>();
        AddRelation<ayn, ResetMachineStateRequest>();
    }
}
