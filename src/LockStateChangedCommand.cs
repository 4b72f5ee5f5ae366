using System.IO;

internal sealed class LockStateChangedCommand : SerializableBase
{
    public int SenderID;
    public int TargetEntityId;
    public int LockOnDuration;
    public Byte3 AlarmLead;
    public ItemCategory TargetType;

    public LockStateChangedCommand(byte[] data) : base(data)
    {
    }

    public LockStateChangedCommand(int senderId, int targetEntityId, int lockState, Byte3 lockedCube, ItemCategory category)
    {
        SenderID = senderId;
        TargetEntityId = targetEntityId;
        LockOnDuration = lockState;
        AlarmLead = lockedCube;
        TargetType = category;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(SenderID);
            writer.Write(TargetEntityId);
            writer.Write((byte)LockOnDuration);
            writer.Write(AlarmLead.x);
            writer.Write(AlarmLead.y);
            writer.Write(AlarmLead.z);
            writer.Write((int)TargetType);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            SenderID = reader.ReadInt32();
            TargetEntityId = reader.ReadInt32();
            LockOnDuration = reader.ReadByte();
            byte x = reader.ReadByte();
            byte y = reader.ReadByte();
            byte z = reader.ReadByte();
            AlarmLead = new Byte3(x, y, z);
            TargetType = (ItemCategory)reader.ReadInt32();
        }
    }
}
