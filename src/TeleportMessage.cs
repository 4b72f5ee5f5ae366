using System.IO;

internal sealed class TeleportMessage : SerializableBase
{
    public bool teleportActive;
    public int teleportMachineId;
    public int teleportOwnerId;

    public TeleportMessage()
    {
    }

    public TeleportMessage(byte[] data) : base(data)
    {
    }

    public void SetData(bool active, int machineId, int ownerId)
    {
        teleportActive = active;
        teleportMachineId = machineId;
        teleportOwnerId = ownerId;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(teleportActive);
            writer.Write(teleportMachineId);
            writer.Write(teleportOwnerId);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            teleportActive = reader.ReadBoolean();
            teleportMachineId = reader.ReadInt32();
            teleportOwnerId = reader.ReadInt32();
        }
    }
}
