internal interface IGameStateProvider : IEventHandler<AvatarChangedArgs>
{
}
