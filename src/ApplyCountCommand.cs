/*
 * Stores an integer through Inject, then on Execute casts the injected CombatEventSource to
 * NetworkSpawnTarget, calls Respawn with that integer and passes the same integer to
 * Telemetry.SetTargetState along with 0u.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ApplyCountCommand : IInjectableCommand<int>, ICommand
{
    int _count;

    [Inject]
    internal CombatEventSource CubeRepository { private get; set; }

    [Inject]
    internal StateReplicator Telemetry { private get; set; }

    public void Execute()
    {
        NetworkSpawnTarget target = (object)CubeRepository as NetworkSpawnTarget;

        target.Respawn(_count);

        Telemetry.SetTargetState(_count, 0u);
    }

    public ICommand Inject(int count)
    {
        _count = count;

        return this;
    }
}
