/*
 * Stores launch data from Inject. On Execute it hands that data to the game mode provider,
 * restarts the timer and sends a PlatoonRequest built through the reward source.
 */
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class RequestAnswerCommand : IInjectableCommand<LevelLaunchData>, ICommand
{
    private LevelLaunchData launchData;

    [Inject]
    public GameModeProvider GameModeProvider
    {
        get;

        private set;
    }

    [Inject]
    internal IRewardSource RewardSource
    {
        get;

        private set;
    }

    [Inject]
    internal ElapsedTimer Timer
    {
        get;

        private set;
    }

    public ICommand Inject(LevelLaunchData data)
    {
        launchData = data;
        return this;
    }

    public void Execute()
    {
        GameModeProvider.SetLaunchData(launchData);
        Timer.Restart();
        ((IServiceRequestFactory)RewardSource).Create<PlatoonRequest>().SetAnswer(new ServiceAnswer<ItemGroup2>(group =>
        {
            // Platoon size is tracked only for custom groups that include the local player, and
            // other answers are ignored.
            if (group.IsCustom() && group.IsLocalPlayerGroup())
            {
                MachineSetup.TrackPlatoonSize(group.CountItems());
            }
        })).Execute();
    }
}
