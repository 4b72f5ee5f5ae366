/// <summary>
/// Availability states; Enabled is last at 3, so the default value 0 means PlatoonLocked.
/// </summary>
public enum GameModeAvailabilityState
{
    PlatoonLocked,
    CPUTooLowLocked,
    PlayerLevelTooLow,
    Enabled
}
