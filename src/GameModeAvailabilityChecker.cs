/// <summary>
/// Reports normal battles as Enabled when the injected profile's player level is 5 or more, and as
/// PlayerLevelTooLow otherwise; for example, level 4 is too low.
/// </summary>
internal sealed class GameModeAvailabilityChecker : INormalBattleAvailability
{
	private global::IPlayerLevel profileProvider;

	[global::Svelto.IoC.Inject]
	public global::IPlayerLevel ProfileProvider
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
		if (this.ProfileProvider.GetPlayerLevel() >= 5u)
		{
			return global::GameModeAvailabilityState.Enabled;
		}
		return global::GameModeAvailabilityState.PlayerLevelTooLow;
	}
}
