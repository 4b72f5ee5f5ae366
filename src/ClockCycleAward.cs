using System.IO;

internal sealed class ClockCycleAward : SerializableBase
{
    private int _machineId;
    private float _clockCycles;

    public ClockCycleAward(int machineId, float clockCycles)
    {
        _machineId = machineId;
        _clockCycles = clockCycles;
    }

    public ClockCycleAward(byte[] data) : base(data)
    {
    }

    public int GetMachineID()
    {
        return _machineId;
    }

    public float GetBoundaryRadius()
    {
        return _clockCycles;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(_machineId);
            writer.Write(_clockCycles);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            _machineId = reader.ReadInt32();
            _clockCycles = reader.ReadSingle();
        }
    }
}
