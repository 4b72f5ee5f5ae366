internal interface IFriendInviteEvents : IEventHandler<NamedItemList>
{
}
