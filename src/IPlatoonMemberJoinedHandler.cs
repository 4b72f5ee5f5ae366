internal interface IPlatoonMemberJoinedHandler : IEventHandler<ItemGroup2>
{
}
