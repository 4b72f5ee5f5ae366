internal interface IFriendEventHandler : IEventHandler<NamedItemList>
{
}
