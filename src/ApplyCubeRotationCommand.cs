/*
 * Command that takes a ClockCycleAward as its parameter and, on Execute, passes that award's
 * machine ID and boundary radius to the injected ClockCalculator, with false as the last argument.
 */
using Svelto.IoC;

internal sealed class ApplyCubeRotationCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
	[Inject]
	public ClockCalculator CubeService
	{
		private get
		{
			return this._cubeService;
		}
		set
		{
			this._cubeService = value;
		}
	}

	public Svelto.Command.ICommand Inject(object paramHolder)
	{
		// Inject must run before Execute; the as-cast gives null for any parameter that is not a
		// ClockCycleAward.
		this._paramHolder = (paramHolder as ClockCycleAward);
		return this;
	}

	public void Execute()
	{
		this.CubeService.ChangeBlockMachineBasedOnTeams(this._paramHolder.GetMachineID(), this._paramHolder.GetBoundaryRadius(), false);
	}

	private ClockCycleAward _paramHolder;

	private ClockCalculator _cubeService;
}
