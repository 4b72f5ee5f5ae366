/*
 * Packet that carries one integer, serialized as a single byte.
 */
using System;
using System.IO;

internal sealed class IntPacket: SerializableBase
{
	int _value;

	public IntPacket (int value)
	{
		SetValue(value);
	}

	public IntPacket (byte [] data) : base(data)
	{
	}

	public int GetValue()
	{
		return _value;
	}

	public void SetValue(int value)
	{
		_value = value;
	}

	public override byte[] Serialize ()
	{
		using(MemoryStream mStrm = new MemoryStream())
		using(BinaryWriter binWriter = new BinaryWriter(mStrm))
		{
			// The cast keeps only the low 8 bits, so 300 is sent as 44, and values round-trip only
			// within 0–255.
			binWriter.Write((byte)GetValue());

			return mStrm.ToArray();
		}
	}

	public override void Deserialize (byte[] data)
	{
		using(MemoryStream mStrm = new MemoryStream(data))
		using(BinaryReader binReader = new BinaryReader(mStrm))
		{	
			SetValue(Convert.ToInt32(binReader.ReadByte ()));
		}
	}
}
