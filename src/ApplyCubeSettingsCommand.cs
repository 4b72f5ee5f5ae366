/*
 * Batch form of the single-cube command: Inject stores a CubeBatchData, and Execute walks its two
 * parallel lists, calling ChangeBlockMachineBasedOnTeams once per machine ID with the radius at
 * the same index and false.
 */
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class ApplyCubeSettingsCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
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
		this._paramHolder = (paramHolder as CubeBatchData);
		return this;
	}

	public void Execute()
	{
		List<int> machineIDs = this._paramHolder._machineIDs;
		List<float> boundaryRadiuses = this._paramHolder._boundaryRadiuses;
		// The ID list bounds the loop, so the radius list needs at least as many entries; for IDs
		// [4, 9] and radii [1.5, 2.0], machine 4 gets 1.5 and machine 9 gets 2.0.
		for (int i = 0; i < machineIDs.Count; i++)
		{
			this.CubeService.ChangeBlockMachineBasedOnTeams(machineIDs[i], boundaryRadiuses[i], false);
		}
	}

	private CubeBatchData _paramHolder;

	private ClockCalculator _cubeService;
}
