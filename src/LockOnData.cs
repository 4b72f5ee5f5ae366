internal struct LockOnData
{
    public readonly int shooterId;
    public readonly int targetId;
    public readonly int targetMachineId;
    public readonly bool lockedOn;
    public readonly Byte3 lockedCube;

    public LockOnData(int shooterId, int targetId, int targetMachineId, bool lockedOn, Byte3 lockedCube)
    {
        this.shooterId = shooterId;
        this.targetId = targetId;
        this.targetMachineId = targetMachineId;
        this.lockedOn = lockedOn;
        this.lockedCube = lockedCube;
    }
}
