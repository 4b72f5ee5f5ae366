internal interface FriendAcceptedEvent : IEventHandler<NamedItemList>
{
}
