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
    public aqa StateController
    {
        private get;

        set;
    }

    public void Execute()
    {
        StateController.pzv();
        DropPlayerItemsCommand dropCommand = DiContainer.Build<DropPlayerItemsCommand>();
        dropCommand.Inject(ConfigProvider.jzv());
        dropCommand.Execute();
        bsn nextCommand = DiContainer.Build<bsn>();
        nextCommand.Execute();
    }
}
