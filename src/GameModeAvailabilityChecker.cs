internal sealed class GameModeAvailabilityChecker
{
	private global::RoboStatusReader profileProvider;

	[global::Svelto.IoC.Inject]
	public global::RoboStatusReader ProfileProvider
	{
		private get
		{
			return this.profileProvider;
		}
		set
		{
			this.profileProvider = value;
		}
	}

	public global::GameModeAvailabilityState GetAvailability()
	{
		if (this.ProfileProvider.ReadStatus().addo >= 5u)
		{
			return global::GameModeAvailabilityState.Enabled;
		}
		return global::GameModeAvailabilityState.PlayerLevelTooLow;
	}
}
