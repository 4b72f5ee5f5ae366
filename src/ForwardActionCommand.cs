/*
 * Forwards the id carried by an injected CompressedRotation to TeamStatsService.HandleAction;
 * Inject must be called before Execute.
 */
using Mothership;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ForwardActionCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
	public ForwardActionCommand()
	{
	}

	[Inject]
	public TeamStatsService ActionService
	{
		private get
		{
			return this.actionService;
		}
		set
		{
			this.actionService = value;
		}
	}

	public ICommand Inject(object other)
	{
		// Any argument that is not a CompressedRotation stores null.
		this.payload = (other as CompressedRotation);
		return this;
	}

	public void Execute()
	{
		this.ActionService.HandleAction(this.payload.id);
	}

	private CompressedRotation payload;

	private TeamStatsService actionService;
}
