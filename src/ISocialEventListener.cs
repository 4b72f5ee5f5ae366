internal interface ISocialEventListener : IEventHandler<ItemGroup2>
{
}
