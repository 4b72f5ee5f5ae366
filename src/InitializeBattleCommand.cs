/*
 * Pauses aiming, then builds a DropPlayerItemsCommand, hands it the local target id and runs it,
 * and finally builds and runs a RequestSpawnPointCommand. The injected properties must be set
 * before Execute, and the steps run synchronously in that order.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class InitializeBattleCommand : ICommand
{
    [Inject]
    public CommandBuilder DiContainer
    {
        private get;

        set;
    }

    [Inject]
    public ITargetRegistry ConfigProvider
    {
        private get;

        set;
    }

    [Inject]
    public AimPointTicker StateController
    {
        private get;

        set;
    }

    public void Execute()
    {
        StateController.PauseAiming();
        DropPlayerItemsCommand dropCommand = DiContainer.Build<DropPlayerItemsCommand>();
        dropCommand.Inject(ConfigProvider.GetLocalTargetId());
        dropCommand.Execute();
        RequestSpawnPointCommand nextCommand = DiContainer.Build<RequestSpawnPointCommand>();
        nextCommand.Execute();
    }
}
