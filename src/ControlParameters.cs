internal sealed class ControlParameters
{
    public readonly uint targetId;
    public readonly ControlType controlType;

    public ControlParameters(uint targetId, ControlType controlType)
    {
        this.targetId = targetId;
        this.controlType = controlType;
    }
}
