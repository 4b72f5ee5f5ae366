/*
 * Holds exactly two booleans and converts them to and from one byte per flag with BinaryWriter and
 * BinaryReader. It can be built from serialized bytes, from an array, or from one value copied
 * into both flags.
 */
using System.IO;

internal sealed class BoolPairData : SerializableBase
{
	public bool[] flags = new bool[2];

	public BoolPairData(byte[] data) : base(data)
	{
	}

	public BoolPairData(bool[] values)
	{
		// Reads only the first two entries, and an array shorter than two throws
		// IndexOutOfRangeException.
		for (int i = 0; i < 2; i++)
		{
			this.flags[i] = values[i];
		}
	}

	public BoolPairData(bool value)
	{
		for (int i = 0; i < 2; i++)
		{
			this.flags[i] = value;
		}
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				for (int i = 0; i < 2; i++)
				{
					writer.Write(this.flags[i]);
				}
				result = stream.ToArray();
			}
		}
		return result;
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			using (BinaryReader reader = new BinaryReader(stream))
			{
				for (int i = 0; i < 2; i++)
				{
					// ReadBoolean throws EndOfStreamException if data holds fewer than two bytes.
					this.flags[i] = reader.ReadBoolean();
				}
			}
		}
	}
}
