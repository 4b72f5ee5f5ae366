internal interface IPlatoonMemberStatusHandler : IEventHandler<ItemGroup2>
{
}
