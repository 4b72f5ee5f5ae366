using System.IO;

internal sealed class TeleportMessage : SerializableBase
{
    public bool shc;
    public int shd;
    public int she;

    public TeleportMessage()
    {
    }

    public TeleportMessage(byte[] data) : base(data)
    {
    }

    public void SetData(bool active, int machineId, int ownerId)
    {
        shc = active;
        shd = machineId;
        she = ownerId;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(shc);
            writer.Write(shd);
            writer.Write(she);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            shc = reader.ReadBoolean();
            shd = reader.ReadInt32();
            she = reader.ReadInt32();
        }
    }
}
