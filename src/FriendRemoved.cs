internal interface FriendRemoved : IEventHandler<string>
{
}
