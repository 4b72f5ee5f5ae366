internal interface cdz : IEventHandler<ItemGroup2>
{
}
