using System.IO;

internal sealed class NetworkMessageBuilder : SerializableBase
{
    public bool zzg;
    public int zzh;
    public int zzi;
    public ItemCategory zzj;

    public NetworkMessageBuilder()
    {
    }

    public NetworkMessageBuilder(byte[] data) : base(data)
    {
    }

    public NetworkMessageBuilder Build(bool enabled, int playerId, int moduleIndex, ItemCategory category)
    {
        zzg = enabled;
        zzh = playerId;
        zzi = moduleIndex;
        zzj = category;
        return this;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(zzg);
            writer.Write(zzh);
            writer.Write(zzi);
            writer.Write((int)zzj);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            zzg = reader.ReadBoolean();
            zzh = reader.ReadInt32();
            zzi = reader.ReadInt32();
            zzj = (ItemCategory)reader.ReadInt32();
        }
    }
}
