using System.IO;

internal sealed class WeaponCommandData : SerializableBase
{
    public int respawnPlayerId;
    public int respawnDelaySeconds;

    public WeaponCommandData(int playerId, int respawnDelay)
    {
        respawnPlayerId = playerId;
        respawnDelaySeconds = respawnDelay;
    }

    public WeaponCommandData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(respawnPlayerId);
            writer.Write(respawnDelaySeconds);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            respawnPlayerId = reader.ReadInt32();
            respawnDelaySeconds = reader.ReadInt32();
        }
    }
}
