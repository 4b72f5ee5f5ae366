using Svelto.IoC;

internal sealed class ProviderFactory : rk<alb>, ILeaderboard
{
	private IBootstrapper resourceProvider;

	alb rk<alb>.Create()
	{
		return new ServiceOperationAdapter(this.ResourceProvider);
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
