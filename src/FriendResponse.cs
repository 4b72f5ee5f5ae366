internal interface FriendResponse : ICallbackSource<string, FriendSlots.SlotResult>
{
}
