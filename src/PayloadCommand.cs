/// <summary>
/// Asks the injected transition service for a spawn point at the position carried by the injected
/// Vector3Packet; Inject must come before Execute.
/// </summary>
internal sealed class PayloadCommand : Svelto.Command.IInjectableCommand<Vector3Packet>, Svelto.Command.ICommand
{
	private Vector3Packet _event;

	private TransitionService _processor;

	public PayloadCommand()
	{
	}

	[Svelto.IoC.Inject]
	public TransitionService Processor
	{
		private get
		{
			return this._processor;
		}
		set
		{
			this._processor = value;
		}
	}

	public Svelto.Command.ICommand Inject(Vector3Packet spawnRequest)
	{
		this._event = spawnRequest;
		return this;
	}

	public void Execute()
	{
		this.Processor.RequestSpawnPoint(this._event.Position);
	}
}
