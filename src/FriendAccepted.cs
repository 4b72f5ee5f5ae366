internal interface FriendAccepted : IEventHandler<string>
{
}
