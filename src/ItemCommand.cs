/*
 * Command that takes its payload through Inject and, when executed, hands it to ForwardInputs on
 * the injected RemoteInputDispatcher.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ItemCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	[Inject]
	public RemoteInputDispatcher ItemService
	{
		private get
		{
			return this.itemService;
		}
		set
		{
			this.itemService = value;
		}
	}

	public ICommand Inject(object value)
	{
		// A payload that is not an ImpactStateSerializer is stored as null, and Execute forwards
		// that null.
		this.pendingInputs = value as ImpactStateSerializer;
		return this;
	}

	public void Execute()
	{
		this.ItemService.ForwardInputs(this.pendingInputs);
	}

	private ImpactStateSerializer pendingInputs;

	private RemoteInputDispatcher itemService;
}
