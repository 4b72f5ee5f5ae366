sealed class RobotSummary
{
    public string Name;
    public bool IsLocked;
    public bool IsHidden;
}
