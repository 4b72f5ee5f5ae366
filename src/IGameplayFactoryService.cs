internal interface IGameplayFactoryService
{
    MachineContext CreateBaseObject(int teamId);
}
