internal sealed class AiSettings
{
    public string botName;
    public bool isLargeMachine;
    public float maxDriveSpeed;
    public float maxTurningRate;
    public DriveSettings driveSettings;
}
