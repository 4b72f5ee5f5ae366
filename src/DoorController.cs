using Svelto.IoC;

internal sealed class DoorController
{
    private const uint UnlockLevel = 5u;

    [Inject]
    internal IPlayerLevel PlayerLevel { private get; set; }

    public GameModeAvailabilityState GetAvailability()
    {
        if (PlayerLevel.GetPlayerLevel() < UnlockLevel)
        {
            return GameModeAvailabilityState.CPUTooLowLocked;
        }
        return GameModeAvailabilityState.Enabled;
    }
}
