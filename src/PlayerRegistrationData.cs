using System.IO;

internal sealed class PlayerRegistrationData : SerializableBase
{
    public int playerId;
    public int team;
    public string playerName;

    public PlayerRegistrationData()
    {
    }

    public PlayerRegistrationData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(playerId);
            writer.Write(team);
            writer.Write(playerName);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            playerId = reader.ReadInt32();
            team = reader.ReadInt32();
            playerName = reader.ReadString();
        }
    }
}
