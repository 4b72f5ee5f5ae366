/*
 * Carries a single boolean as a message body. Serialize writes it as one byte through a
 * BinaryWriter, and Deserialize reads that byte back into Value.
 */
using System.IO;

internal sealed class BoolMessage : SerializableBase
{
  public bool Value;

  public BoolMessage(bool deckRetrieved)
  {
    this.Value = deckRetrieved;
  }

  public BoolMessage(byte[] data)
    : base(data)
  {
  }

  public override byte[] Serialize()
  {
    using (MemoryStream memoryStream = new MemoryStream())
    {
      using (BinaryWriter binaryWriter = new BinaryWriter((Stream) memoryStream))
      {
        // BinaryWriter writes a bool as exactly one byte, so the returned array is always one byte
        // long.
        binaryWriter.Write(this.Value);
        return memoryStream.ToArray();
      }
    }
  }

  public override void Deserialize(byte[] data)
  {
    using (MemoryStream memoryStream = new MemoryStream(data))
    {
      using (BinaryReader binaryReader = new BinaryReader((Stream) memoryStream))
      {
        // Only the first byte is read and any nonzero byte yields true. Empty data throws
        // EndOfStreamException.
        this.Value = binaryReader.ReadBoolean();
      }
    }
  }
}
