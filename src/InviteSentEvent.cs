internal interface InviteSentEvent : IEventHandler<NamedItemList>
{
}
