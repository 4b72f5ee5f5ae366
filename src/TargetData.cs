internal sealed class TargetData
{
    public readonly int targetId;

    public TargetData(int targetId)
    {
        this.targetId = targetId;
    }
}
