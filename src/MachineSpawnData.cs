internal sealed class MachineSpawnData
{
    public readonly string OwnerId;
    public readonly byte[] MachineData;
    public readonly byte[] ColorData;
    public readonly string OwnerName;

    public MachineSpawnData(string ownerId, byte[] machineData, byte[] colorData, string ownerName)
    {
        OwnerId = ownerId;
        MachineData = machineData;
        ColorData = colorData;
        OwnerName = ownerName;
    }
}
