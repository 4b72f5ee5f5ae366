internal interface EventDispatcherFactoryBase : IFactory<FriendsSession>
{
}
