internal interface ISanctionMessageParser : IEventHandler<FriendRequestData>
{
}
