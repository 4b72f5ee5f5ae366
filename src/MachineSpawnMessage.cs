internal interface MachineSpawnMessage : IEventHandler<MachineSpawnData>
{
}
