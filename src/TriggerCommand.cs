/*
 * Calls SendDestroyBonus on the BuildModeService injected through Target. Target must be set
 * before Execute runs.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class TriggerCommand : global::Svelto.Command.ICommand
{
	private BuildModeService target;

	public TriggerCommand()
	{
	}

	[Inject]
	internal BuildModeService Target
	{
		private get
		{
			return this.target;
		}
		set
		{
			this.target = value;
		}
	}

	public void Execute()
	{
		this.Target.SendDestroyBonus();
	}
}
