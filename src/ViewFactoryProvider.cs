/*
 * Creates a ServiceHost from the injected ServiceHostContext each time the factory's Create is
 * called.
 */
using Svelto.IoC;

internal sealed class ViewFactoryProvider : IInstanceFactory<IServiceHost>, ServiceHostFactory
{
	IServiceHost IInstanceFactory<IServiceHost>.Create()
	{
		return new ServiceHost(this.Context);
	}

	[Inject]
	internal ServiceHostContext Context
	{
		private get
		{
			return this.context;
		}
		set
		{
			this.context = value;
		}
	}

	private ServiceHostContext context;
}
