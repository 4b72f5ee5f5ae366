/*
 * Stores one transform code as a single byte. Serialize writes it out and Deserialize reads it
 * back into the same field.
 */
using System.IO;

sealed class ByteValueSerializer: SerializableBase
{
    public int transformCode;

    public ByteValueSerializer(byte[] data) : base(data)
    {
    }

    public ByteValueSerializer(int code)
    {
        transformCode = code;
    }

#region PUBLIC METHODS
    public override byte[] Serialize()
    {
        using (MemoryStream mem = new MemoryStream())
        {
            using (BinaryWriter bw = new BinaryWriter(mem))
            {
                // The cast keeps only the low 8 bits, so a code of 300 is written as 44 and reads
                // back as 44.
                bw.Write((byte)transformCode);

                return mem.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream mem = new MemoryStream(data))
        {
            using (BinaryReader br = new BinaryReader(mem))
            {
                // ReadByte yields 0 to 255, so a negative code never comes back as written.
                this.transformCode = br.ReadByte();
            }
        }
    }
#endregion
}
