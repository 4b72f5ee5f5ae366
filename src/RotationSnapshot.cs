/*
 * Serializes a rotation together with two small integers into 8 bytes: index and level take one
 * byte each, then the quaternion is compressed by DataCompressor into three 16-bit values.
 * Deserialize reads the same fields in the same order and rebuilds the quaternion.
 */
using System.IO;

internal sealed class RotationSnapshot : SerializableBase
{
    public int index;
    public int level;
    public UnityEngine.Quaternion rotation;
    public RotationSnapshot(int index, int level, UnityEngine.Quaternion rotation)
    {
        this.index = index;
        this.level = level;
        this.rotation = rotation;
    }

    public RotationSnapshot(byte[] rawData) : base(rawData)
    {
        //NO-OP
    }

    override public byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(memoryStream))
        {
            // Only the low byte is kept, so index and level read back in the range 0–255: 256
            // comes back as 0, and -1 comes back as 255.
            writer.Write((byte)this.index);
            writer.Write((byte)this.level);

            // The writer and the reader must use the same MachineRotation compression type for the
            // values to round-trip.
            DataCompressor.Q3Compressed q3Compressed = DataCompressor.CompressQuaternion(rotation, DataCompressor.CompressionType.MachineRotation);
            writer.Write(q3Compressed.x);
            writer.Write(q3Compressed.y);
            writer.Write(q3Compressed.z);

            return memoryStream.ToArray();
        }
    }

    override public void Deserialize(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(memoryStream))
        {
            this.index = (int)reader.ReadByte();
            this.level = (int)reader.ReadByte();

            DataCompressor.Q3Compressed q3Compressed = new DataCompressor.Q3Compressed();
            q3Compressed.x = reader.ReadInt16();
            q3Compressed.y = reader.ReadInt16();
            q3Compressed.z = reader.ReadInt16();
            this.rotation = DataCompressor.DecompressQuaternion(q3Compressed, DataCompressor.CompressionType.MachineRotation);
        }
    }
}
