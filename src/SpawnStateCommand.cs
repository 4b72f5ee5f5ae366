/*
 * Applies a target's state value in two places. Execute sets it as the score on the injected
 * session, viewed as a NetworkSpawnTarget, and passes it to the StateReplicator.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class SpawnStateCommand : IMultiInjectableCommand, ICommand
{
    private int targetId;
    private uint stateValue;

    [Inject]
    internal CombatEventSource Session { private get; set; }

    [Inject]
    internal StateReplicator Replicator { private get; set; }

    public void Execute()
    {
        NetworkSpawnTarget spawnTarget = Session as NetworkSpawnTarget;
        spawnTarget.SetScore(targetId, stateValue);
        Replicator.SetTargetState(targetId, stateValue);
    }

    public ICommand Inject(params object[] args)
    {
        // args must hold a boxed int and then a boxed uint; unboxing to any other type throws
        // InvalidCastException.
        targetId = (int)args[0];
        stateValue = (uint)args[1];
        return this;
    }
}
