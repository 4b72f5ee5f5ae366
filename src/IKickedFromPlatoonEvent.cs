internal interface IKickedFromPlatoonEvent : IEventHandler<ItemGroup2>
{
}
