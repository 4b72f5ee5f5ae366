/*
 * Round-trips one int through a byte array with BinaryWriter and BinaryReader.
 */
using System.IO;

internal sealed class IntSerializable : SerializableBase
{
  public int Value;

  public IntSerializable(byte[] data) : base(data)
  {
  }

  public IntSerializable(int value)
  {
    Value = value;
  }

  public override byte[] Serialize()
  {
    using (MemoryStream stream = new MemoryStream())
    using (BinaryWriter writer = new BinaryWriter(stream))
    {
      writer.Write(Value);
      return stream.ToArray();
    }
  }

  public override void Deserialize(byte[] data)
  {
    using (MemoryStream stream = new MemoryStream(data))
    using (BinaryReader reader = new BinaryReader(stream))
    {
      // Reads only the first four bytes, little-endian; shorter data throws EndOfStreamException,
      // and any extra bytes are ignored.
      Value = reader.ReadInt32();
    }
  }
}
