using System.Collections.Generic;
using System.IO;

internal sealed class CubeBatchData : SerializableBase
{
    public List<int> _machineIDs = new List<int>();
    public List<float> _boundaryRadiuses = new List<float>();

    public CubeBatchData()
    {
    }

    public CubeBatchData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(_machineIDs.Count);
            for (int i = 0; i < _machineIDs.Count; i++)
            {
                writer.Write(_machineIDs[i]);
                writer.Write(_boundaryRadiuses[i]);
            }
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        _machineIDs = new List<int>();
        _boundaryRadiuses = new List<float>();
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                _machineIDs.Add(reader.ReadInt32());
                _boundaryRadiuses.Add(reader.ReadSingle());
            }
        }
    }
}
