/*
 * Takes spawn data through Inject, which must run first, and data of another type becomes null.
 * Execute sets the player's value to twice the spawn id (id 3 gives 6) and then starts the mech
 * spawn.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class PlayerHealthCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private MechSpawnData spawnData;

    [Inject]
    public MechPhysicsEngine PlayerEvents
    {
        private get;

        set;
    }

    [Inject]
    public ParentChildIndex HealthService
    {
        private get;

        set;
    }

    public ICommand Inject(object data)
    {
        spawnData = data as MechSpawnData;
        return this;
    }

    public void Execute()
    {
        HealthService.SetValue(TargetType.Player, spawnData.spawnPlayerId, spawnData.spawnPlayerId * 2);
        PlayerEvents.StartMechSpawn(spawnData);
    }
}
