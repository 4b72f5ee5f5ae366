using System.IO;

internal sealed class IWeaponSelection : SerializableBase
{
    private int _playerId;

    public IWeaponSelection()
    {
    }

    public IWeaponSelection(byte[] data) : base(data)
    {
    }

    public int TargetId
    {
        get { return _playerId; }
    }

    public void SetPlayerId(int playerId)
    {
        _playerId = playerId;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(_playerId);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            _playerId = reader.ReadInt32();
        }
    }
}
