/// <summary>
/// For an injected payload, calls IncrementModuleTick and then reports altitude changes for the
/// payload's id.
/// </summary>
internal sealed class SpawnRepeatCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
	private CompressedRotation _command;

	private TeamStatsService _spawner;

	public SpawnRepeatCommand()
	{
	}

	[Svelto.IoC.Inject]
	public TeamStatsService Spawner
	{
		private get
		{
			return this._spawner;
		}
		set
		{
			this._spawner = value;
		}
	}

	public Svelto.Command.ICommand Inject(object payload)
	{
		this._command = (payload as CompressedRotation);
		return this;
	}

	public void Execute()
	{
		this.Spawner.IncrementModuleTick(this._command.id, this._command.firstAngle);
		// With firstAngle 3 this calls AltitudeChange twice and then AltitudeChanged once; a count
		// of 0 or less makes no calls, and the int cast truncates firstAngle.
		for (int i = (int)this._command.firstAngle, x = 1; x <= i; x = x + 1)
		{
			if (x == i)
			{
				this.Spawner.AltitudeChanged(this._command.id);
			}
			else
			{
				this.Spawner.AltitudeChange(this._command.id);
			}
		}
	}
}
