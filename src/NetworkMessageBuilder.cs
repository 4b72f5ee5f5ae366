using System.IO;

internal sealed class NetworkMessageBuilder : SerializableBase
{
    public bool isWeaponEnabled;
    public int weaponPlayerId;
    public int enabledModuleIndex;
    public ItemCategory enabledModuleCategory;

    public NetworkMessageBuilder()
    {
    }

    public NetworkMessageBuilder(byte[] data) : base(data)
    {
    }

    public NetworkMessageBuilder Build(bool enabled, int playerId, int moduleIndex, ItemCategory category)
    {
        isWeaponEnabled = enabled;
        weaponPlayerId = playerId;
        enabledModuleIndex = moduleIndex;
        enabledModuleCategory = category;
        return this;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(isWeaponEnabled);
            writer.Write(weaponPlayerId);
            writer.Write(enabledModuleIndex);
            writer.Write((int)enabledModuleCategory);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            isWeaponEnabled = reader.ReadBoolean();
            weaponPlayerId = reader.ReadInt32();
            enabledModuleIndex = reader.ReadInt32();
            enabledModuleCategory = (ItemCategory)reader.ReadInt32();
        }
    }
}
