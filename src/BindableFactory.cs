/*
 * Creates ProfileSaveData instances on request, passing each one the profile that the injector set
 * on ServiceContext.
 */
using Svelto.IoC;

internal sealed class BindableFactory : IInstanceFactory<ISaveData>, ISaveSystem
{
	ISaveData IInstanceFactory<ISaveData>.Create()
	{
		return new ProfileSaveData(this.ServiceContext);
	}

	[Inject]
	internal IProfile ServiceContext
	{
		private get
		{
			return this.profile;
		}
		set
		{
			this.profile = value;
		}
	}

	private IProfile profile;
}
