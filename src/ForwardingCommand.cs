/*
 * Command that takes a WeaponCommandData payload in Inject and, on Execute, passes its respawn
 * player id and delay to the injected registry's ScheduleRespawn.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;

internal sealed class ForwardingCommand : IInjectableCommand<object>
{
    WeaponCommandData onMachinePartClickData;
    CubeEventsRegistry _match;

    [Svelto.IoC.Inject]
    internal CubeEventsRegistry Match
    {
        private get
        {
            return _match;
        }
        set
        {
            _match = value;
        }
    }

    public ICommand Inject(object payload)
    {
        // A payload of any other type leaves this null, and Execute then throws
        // NullReferenceException.
        onMachinePartClickData = payload as WeaponCommandData;
        return this;
    }

    public void Execute()
    {
        Match.ScheduleRespawn(onMachinePartClickData.respawnPlayerId, onMachinePartClickData.respawnDelaySeconds);
    }
}
