/*
 * Wraps one bool and converts it to and from a byte array through BinaryWriter and BinaryReader;
 * the byte-array constructor passes the buffer to the base class.
 */
using System.IO;

internal sealed class BoolDataItem : SerializableBase
{
    bool value;

    public BoolDataItem(bool value)
    {
        SetValue(value);
    }

    public BoolDataItem(byte[] byteBuffer) : base(byteBuffer)
    {
    }

    public bool GetValue()
    {
        return value;
    }

    private void SetValue(bool newValue)
    {
        value = newValue;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(memoryStream))
            {
                // BinaryWriter stores a bool as a single byte, 1 for true and 0 for false, so the
                // result is one byte long.
                writer.Write(GetValue());

                return memoryStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] bytes)
    {
        using (MemoryStream memoryStream = new MemoryStream(bytes))
        {
            using (BinaryReader reader = new BinaryReader(memoryStream))
            {
                // ReadBoolean reads only the first byte and treats any nonzero byte as true; later
                // bytes are ignored, and an empty array throws EndOfStreamException.
                SetValue(reader.ReadBoolean());
            }
        }
    }
}
