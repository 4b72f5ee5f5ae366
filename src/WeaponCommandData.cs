using System.IO;

internal sealed class WeaponCommandData : SerializableBase
{
    public int dii;
    public int dih;

    public WeaponCommandData(int playerId, int respawnDelay)
    {
        dii = playerId;
        dih = respawnDelay;
    }

    public WeaponCommandData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(dii);
            writer.Write(dih);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            dii = reader.ReadInt32();
            dih = reader.ReadInt32();
        }
    }
}
