/*
 * Serializes a single unsigned 32-bit id as the message payload.
 */
using System.IO;

internal sealed class IdMessage : SerializableBase
{
    private uint _id;

    public IdMessage(uint a)
    {
        SetId(a);
    }

    public IdMessage(byte[] a)
        : base(a)
    {
    }

    public uint GetId()
    {
        return _id;
    }

    private void SetId(uint a)
    {
        _id = a;
    }

    /// <summary>
    /// BinaryWriter writes the uint as 4 little-endian bytes.
    /// </summary>
    public override byte[] Serialize()
    {
        using (var ms = new MemoryStream())
        {
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(GetId());
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Reads only the first 4 bytes; a shorter array makes ReadUInt32 throw EndOfStreamException.
    /// </summary>
    public override void Deserialize(byte[] a)
    {
        using (var ms = new MemoryStream(a))
        {
            using (var br = new BinaryReader(ms))
            {
                SetId(br.ReadUInt32());
            }
        }
    }
}
