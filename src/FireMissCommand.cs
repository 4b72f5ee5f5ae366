/*
 * Reports a weapon's missed shots to the server: the injected WeaponFireData is dispatched as a
 * MultipleFireMisses network event keyed by the firing player's id.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class FireMissCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
	public FireMissCommand()
	{
	}
	[Inject]
	public NetworkEventDispatcher3 Dispatcher
	{
		private get
		{
			return _dispatcher;
		}
		set
		{
			_dispatcher = (value);
		}
	}
	[Inject]
	public EmptyMarker NetworkContext
	{
		private get
		{
			return _networkContext;
		}
		set
		{
			_networkContext = (value);
		}
	}
	/// <summary>
	/// Settings of any other type leave the field null, so Inject must receive fire data before
	/// Execute.
	/// </summary>
	public Svelto.Command.ICommand Inject(object settings)
	{
		this._fireData = settings as WeaponFireData;
		return this;
	}
	public void Execute()
	{
		this.Dispatcher.OnSlotIndexChanged(NetworkEvents.NetworkEvent.MultipleFireMisses, this._fireData.sequence, this._fireData);
	}
	WeaponFireData _fireData;
	NetworkEventDispatcher3 _dispatcher;
	EmptyMarker _networkContext;
}
