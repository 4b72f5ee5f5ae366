/*
 * Command that runs when a game is won. Inject stores the payload; Execute then records the win,
 * resumes aiming and grants the reward only if the local player is a live target. It then shows
 * the battle results and sends the bonus flush from that screen's callback. Every dependency
 * arrives by property injection, with setters for the container and private getters for internal
 * use.
 */
using Simulation;
using Svelto.Command;
using Svelto.Command.Dispatcher;

internal sealed class GameWonCommand : IInjectableCommand<object>
{
    ByteValueSerializer currentGameEvent;

    CommandBuilder _commands;
    ITargetRegistry _players;
    PlacementRules _targets;
    SceneNavigator _navigator;
    AimPointTicker _cleanup;
    GameStateService _gameState;

    [Svelto.IoC.Inject]
    public CommandBuilder Commands
    {
        private get
        {
            return _commands;
        }
        set
        {
            _commands = value;
        }
    }

    [Svelto.IoC.Inject]
    public ITargetRegistry Players
    {
        private get
        {
            return _players;
        }
        set
        {
            _players = value;
        }
    }

    [Svelto.IoC.Inject]
    public PlacementRules Targets
    {
        private get
        {
            return _targets;
        }
        set
        {
            _targets = value;
        }
    }

    [Svelto.IoC.Inject]
    public SceneNavigator Navigator
    {
        private get
        {
            return _navigator;
        }
        set
        {
            _navigator = value;
        }
    }

    [Svelto.IoC.Inject]
    internal AimPointTicker Cleanup
    {
        private get
        {
            return _cleanup;
        }
        set
        {
            _cleanup = value;
        }
    }

    [Svelto.IoC.Inject]
    public GameStateService GameState
    {
        private get
        {
            return _gameState;
        }
        set
        {
            _gameState = value;
        }
    }

    public ICommand Inject(object payload)
    {
        // With a payload that is not a ByteValueSerializer this stays null, and Execute throws
        // when it reads transformCode.
        currentGameEvent = payload as ByteValueSerializer;

        return this;
    }

    public void Execute()
    {
        GameState.RecordGameResult(GameStateResult.Won);
        Cleanup.ResumeAiming();

        // The reward depends on the local player's id being a live Player target. Otherwise the
        // results screen is still shown, just without the reward command.
        if (Targets.IsLiveTarget(TargetType.Player, Players.GetLocalTargetId()))
        {
            GameOverRewardCommand send = Commands.Build<GameOverRewardCommand>();
            send.Execute();
        }

        // SendBonusFlushCommand is built inside the callback, so it runs only when
        // ShowBattleResults invokes that callback, not when Execute returns.
        Navigator.ShowBattleResults(currentGameEvent.transformCode, () =>
        {
            ICommand leave = Commands.Build<SendBonusFlushCommand>();
            leave.Execute();
        });
    }
}
