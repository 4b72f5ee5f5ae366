/// <summary>
/// Forwards the flags of an injected BoolPairData to the change notifier when executed.
/// </summary>
internal sealed class DispatchPayloadCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
	private BoolPairData _payload;

	private BoolChangeNotifier _dispatcher;

	public DispatchPayloadCommand()
	{
	}

	[Svelto.IoC.Inject]
	internal BoolChangeNotifier Dispatcher
	{
		private get
		{
			return this._dispatcher;
		}
		set
		{
			this._dispatcher = value;
		}
	}

	public Svelto.Command.ICommand Inject(object payload)
	{
		// The as cast leaves the payload null for any other type, so Inject must receive a
		// BoolPairData before Execute.
		this._payload = (payload as BoolPairData);
		return this;
	}

	public void Execute()
	{
		this.Dispatcher.NotifyChanges(this._payload.flags);
	}
}
