internal interface FriendRemovedEvent : IEventHandler<NamedItemList>
{
}
