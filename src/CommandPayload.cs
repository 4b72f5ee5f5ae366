using System.IO;
using UnityEngine;

internal sealed class CommandPayload : SerializableBase
{
    private int _ownerId;
    private Vector3 _position;
    private Quaternion _rotation;

    public CommandPayload(int ownerId, Vector3 position, Quaternion rotation)
    {
        _ownerId = ownerId;
        _position = position;
        _rotation = rotation;
    }

    public CommandPayload(byte[] data) : base(data)
    {
    }

    public int GetOwnerId()
    {
        return _ownerId;
    }

    public Vector3 GetPosition()
    {
        return _position;
    }

    public Quaternion GetRotation()
    {
        return _rotation;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            DataCompressor.V3Compressed position = DataCompressor.CompressVector3(_position, DataCompressor.CompressionType.MachinePosition);
            DataCompressor.Q3Compressed rotation = DataCompressor.CompressQuaternion(_rotation, DataCompressor.CompressionType.MachineRotation);
            writer.Write(_ownerId);
            writer.Write(position.x);
            writer.Write(position.y);
            writer.Write(position.z);
            writer.Write(rotation.x);
            writer.Write(rotation.y);
            writer.Write(rotation.z);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            _ownerId = reader.ReadInt32();
            DataCompressor.V3Compressed position = new DataCompressor.V3Compressed();
            position.x = reader.ReadInt16();
            position.y = reader.ReadInt16();
            position.z = reader.ReadInt16();
            DataCompressor.Q3Compressed rotation = new DataCompressor.Q3Compressed();
            rotation.x = reader.ReadInt16();
            rotation.y = reader.ReadInt16();
            rotation.z = reader.ReadInt16();
            _position = DataCompressor.DecompressVector3(position, DataCompressor.CompressionType.MachinePosition);
            _rotation = DataCompressor.DecompressQuaternion(rotation, DataCompressor.CompressionType.MachineRotation);
        }
    }
}
