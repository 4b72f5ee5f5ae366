using System.IO;

internal sealed class ShotParameters : SerializableBase
{
    public int MachineId;
    public Byte3 GridPos;

    public ShotParameters()
    {
    }

    public ShotParameters(byte[] data) : base(data)
    {
    }

    public void SetUpdateParameters(int machineId, Byte3 gridPos)
    {
        MachineId = machineId;
        GridPos = gridPos;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(MachineId);
            writer.Write(GridPos.x);
            writer.Write(GridPos.y);
            writer.Write(GridPos.z);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            MachineId = reader.ReadInt32();
            byte x = reader.ReadByte();
            byte y = reader.ReadByte();
            byte z = reader.ReadByte();
            GridPos = new Byte3(x, y, z);
        }
    }
}
