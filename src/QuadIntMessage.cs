/*
 * Carries four signed 32-bit integers as a fixed 16-byte payload.
 */
using System.IO;

internal sealed class QuadIntMessage : SerializableBase
{
    public int first;

    public int second;

    public int third;

    public int fourth;

    public QuadIntMessage(int first, int second, int third, int fourth)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
    }

    public QuadIntMessage(byte[] a)
        : base(a)
    {
    }

    /// <summary>
    /// Writes the fields in order first to fourth, each as 4 little-endian bytes. Deserialize must
    /// read them in the same order.
    /// </summary>
    public override byte[] Serialize()
    {
        using (var ms = new MemoryStream())
        {
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(first);
                bw.Write(second);
                bw.Write(third);
                bw.Write(fourth);
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Example: 16 bytes fill all four fields. An array shorter than 16 bytes throws
    /// EndOfStreamException, and fields read before the failure keep their new values.
    /// </summary>
    public override void Deserialize(byte[] a)
    {
        using (var ms = new MemoryStream(a))
        {
            using (var br = new BinaryReader(ms))
            {
                first = br.ReadInt32();
                second = br.ReadInt32();
                third = br.ReadInt32();
                fourth = br.ReadInt32();
            }
        }
    }
}
