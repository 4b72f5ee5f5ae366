/// <summary>
/// Builds a new SessionBridge on each Create, handing it the injected volume control as its event
/// bus.
/// </summary>
internal sealed class BehaviourFactory : IFactory<MessageBus>, IRobotCommander
{
	private IVolumeControl _eventBus;

	[Svelto.IoC.Inject]
	internal IVolumeControl EventBus
	{
		private get
		{
			return this._eventBus;
		}
		set
		{
			this._eventBus = value;
		}
	}

	MessageBus IFactory<MessageBus>.Create()
	{
		return new SessionBridge(this.EventBus);
	}
}
