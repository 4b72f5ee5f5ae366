internal interface fc : IEventHandler<ItemGroup2>
{
}
