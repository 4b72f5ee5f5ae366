/*
 * Turns an injected ValueSnapshot into a one-unit activation award: Execute builds a CubeSpawnInfo
 * from the snapshot's sender and value and passes it to AwardClockCyclesCommand. Inject must run
 * before Execute, which reads the stored snapshot.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ActivationRequestCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private ValueSnapshot snapshot;

    [Inject]
    public CommandBuilder CommandBuilder { private get; set; }

    public ICommand Inject(object value)
    {
        snapshot = value as ValueSnapshot;
        return this;
    }

    public void Execute()
    {
        CubeSpawnInfo spawnInfo = new CubeSpawnInfo(snapshot.senderPlayerId, snapshot.GetValue(), 1u, ActivationKind.Activation);
        CommandBuilder.Build<AwardClockCyclesCommand>().Inject(ref spawnInfo).Execute();
    }
}
