using System.IO;

internal sealed class CubeCommandData : SerializableBase
{
    public int ownerId;

    public int cubeId;

    public CubeCommandData(int ownerId, int cubeId)
    {
        this.ownerId = ownerId;
        this.cubeId = cubeId;
    }

    public CubeCommandData(byte[] data)
        : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((byte)ownerId);
            writer.Write(cubeId);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            ownerId = reader.ReadByte();
            cubeId = reader.ReadInt32();
        }
    }
}
