internal interface IPlatoonListener : IEventHandler<ItemGroup2>
{
}
