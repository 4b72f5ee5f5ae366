internal interface bva : IEventHandler<ItemGroup2>
{
}
