/// <summary>
/// Holds per-vehicle drive limits and toggles as public, mutable fields.
/// </summary>
sealed class DriveSettings
{
    public float MaxSpeed = 100f;
    public bool IsEnabled = true;
    public float Acceleration = 20f;
    public float TurnRate = 180f;
    public float BrakeForce = 4f;
}
