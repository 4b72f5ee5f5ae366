/*
 * Carries one string as a length-prefixed ASCII message: a 4-byte character count followed by one
 * byte per character, read back in the same layout.
 */
using System.IO;
using System.Text;

sealed class SpawnPointRequest : SerializableBase
{
	public SpawnPointRequest(byte[] data) : base(data)
	{
	}
	public SpawnPointRequest(string text)
	{
		this.text = text;
	}
	public override byte[] Serialize()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				// ASCII gives one byte per character, so the prefix equals the byte count; "abc"
				// yields 3 and then three bytes, seven in all.
				writer.Write(text.Length);
				writer.Write(Encoding.ASCII.GetBytes(text));
			}
			return stream.ToArray();
		}
	}
	public override void Deserialize(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			using (BinaryReader reader = new BinaryReader(stream))
			{
				int length = reader.ReadInt32();
				text = Encoding.ASCII.GetString(reader.ReadBytes(length));
			}
		}
	}
	public string text;
}
