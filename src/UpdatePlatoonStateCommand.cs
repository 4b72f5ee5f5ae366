using Svelto.Command;
using Svelto.IoC;

internal sealed class UpdatePlatoonStateCommand : IInjectableCommand<ItemGroup2>, ICommand
{
    private ItemGroup2 _platoon;

    [Inject]
    internal ChatPresenterBase ChatPresenter { private get; set; }

    [Inject]
    internal FogController BattleReadiness { private get; set; }

    public ICommand Inject(ItemGroup2 platoon)
    {
        _platoon = platoon;
        return this;
    }

    public void Execute()
    {
        if (_platoon != null && BattleReadiness != null)
        {
            BattleReadiness.UpdateFromPlatoon(_platoon, PlatoonController.GetLocalUsername());
        }
        if (_platoon != null && ChatPresenter != null)
        {
            ChatPresenter.UpdatePlatoonState(_platoon);
        }
    }
}
