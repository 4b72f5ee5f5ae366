internal sealed class HealthDescriptor
{
    public readonly int teamId;

    public readonly int ownerId;

    public readonly bool isOwn;

    public readonly TargetType targetType;

    public readonly MachineContext machine;

    public readonly TuningValues tuning;

    public HealthDescriptor(int teamId, int ownerId, bool isOwn, TargetType targetType, MachineContext machine, TuningValues tuning)
    {
        this.teamId = teamId;
        this.ownerId = ownerId;
        this.isOwn = isOwn;
        this.targetType = targetType;
        this.machine = machine;
        this.tuning = tuning;
    }
}
