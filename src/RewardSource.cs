using Svelto.ServiceLayer;

internal sealed class RewardSource : ServiceRequestFactory, IRewardSource
{
    public RewardSource()
    {
        AddRelation<FriendsListRequest, FetchItemListRequest>();
    }
}
