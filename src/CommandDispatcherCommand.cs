/*
 * Wraps a level launch as a command: Inject stores the LevelLaunchData and returns this same
 * instance, and Execute then hands that data to the injected GameModeProvider's
 * SwitchToSimulation, so Inject has to run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class CommandDispatcherCommand : IInjectableCommand<LevelLaunchData>, ICommand
{
	public CommandDispatcherCommand()
	{
	}

	public ICommand Inject(LevelLaunchData data)
	{
		this.launchData = data;
		return this;
	}

	public void Execute()
	{
		this.CommandDispatcher.SwitchToSimulation(this.launchData);
	}

	[Inject]
	public GameModeProvider CommandDispatcher
	{
		get
		{
			return this.commandDispatcher;
		}
		private set
		{
			this.commandDispatcher = value;
		}
	}

	private LevelLaunchData launchData;

	private GameModeProvider commandDispatcher;
}
