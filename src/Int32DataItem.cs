/*
 * Wraps an int but writes it as a single byte, so only values from 0 to 255 survive a round trip.
 */
using System;
using System.IO;

internal sealed class Int32DataItem : SerializableBase
{
    int value;

    public Int32DataItem(int value)
    {
        SetValue(value);
    }

    public Int32DataItem(byte[] byteBuffer) : base(byteBuffer)
    {
    }

    public int GetValue()
    {
        return value;
    }

    private void SetValue(int newValue)
    {
        value = newValue;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(memoryStream))
            {
                // Convert.ToByte throws OverflowException for anything below 0 or above 255. For
                // example, 42 becomes the one-byte array [0x2A].
                writer.Write(Convert.ToByte(GetValue()));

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
                // Reads only the first byte, so the result always lies in 0–255; an empty array
                // throws EndOfStreamException.
                SetValue(Convert.ToInt32(reader.ReadByte()));
            }
        }
    }
}
