internal interface azd : IEventHandler<ItemGroup2>
{
}
