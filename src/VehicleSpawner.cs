using Svelto.IoC;

internal sealed class VehicleSpawner
{
    private const uint UnlockLevel = 5u;

    [Inject]
    internal FriendsManager PlatoonSource { private get; set; }

    [Inject]
    internal IPlayerLevel PlayerLevel { private get; set; }

    public GameModeAvailabilityState GetAvailability()
    {
        ItemGroup2 platoon = PlatoonSource.GetPlatoon();
        if (platoon != null && platoon.CountItems() > 0)
        {
            return GameModeAvailabilityState.PlatoonLocked;
        }
        if (PlayerLevel.GetPlayerLevel() < UnlockLevel)
        {
            return GameModeAvailabilityState.PlayerLevelTooLow;
        }
        return GameModeAvailabilityState.Enabled;
    }
}
