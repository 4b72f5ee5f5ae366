/*
 * Packet that pairs an index with a float value, serialized as one byte for the index followed by
 * a four-byte float.
 */
using System;
using System.IO;

internal sealed class IndexValuePacket : SerializableBase
{
	int _index;

	float _value;

	public IndexValuePacket(int index, float value)
	{
		SetValue(value);
		SetIndex(index);
	}

	public IndexValuePacket(byte[] data) : base(data)
	{
		
	}

	public int GetIndex()
	{
		return _index;
	}

	void SetIndex(int index)
	{
		_index = index;
	}

	public float GetValue()
	{
		return _value;
	}

	void SetValue(float value)
	{
		_value = value;
	}

	/// <summary>
	/// The kind argument is not stored.
	/// </summary>
	public void Set(int index, float value, ActivationKind kind)
	{
		SetValue(value);
		SetIndex(index);
	}
	
	public override byte[] Serialize()
	{
		using (MemoryStream mStrm = new MemoryStream())
			using (BinaryWriter binWriter = new BinaryWriter(mStrm))
		{
			// Convert.ToByte throws OverflowException for indexes outside 0–255.
			binWriter.Write(Convert.ToByte(GetIndex()));
			binWriter.Write(GetValue());
			return mStrm.ToArray();
		}
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream mStrm = new MemoryStream(data))
			using (BinaryReader binReader = new BinaryReader(mStrm))
		{
			// Read order must match Serialize: the index byte comes first, then the float.
			SetIndex(Convert.ToInt32(binReader.ReadByte()));
			SetValue(binReader.ReadSingle());
		}
	}
}
