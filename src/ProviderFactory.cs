/*
 * Creates a SessionBridge as the MessageBus and gives it the injected IBootstrapper, which must be
 * set before Create is called.
 */
using Svelto.IoC;

internal sealed class ProviderFactory : IFactory<MessageBus>, ILeaderboard
{
	private IBootstrapper resourceProvider;

	MessageBus IFactory<MessageBus>.Create()
	{
		return new SessionBridge(this.ResourceProvider);
	}

	[Inject]
	internal IBootstrapper ResourceProvider
	{
		private get
		{
			return this.resourceProvider;
		}
		set
		{
			this.resourceProvider = value;
		}
	}
}
