/*
 * Holds one integer and converts it to and from a byte array with BinaryWriter and BinaryReader
 * over a MemoryStream; the int constructor sets the value directly, the byte[] constructor passes
 * the data to the base class.
 */
using System;
using System.IO;

internal sealed class ValueSnapshot : SerializableBase
{
	private int _value;

	public ValueSnapshot(int seed)
	{
		SetValue(seed);
	}

	public ValueSnapshot(byte[] data)
		: base(data)
	{
	}

	public int GetValue()
	{
		return _value;
	}

	private void SetValue(int value)
	{
		_value = value;
	}

	public override byte[] Serialize()
	{
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			try
			{
				// Written as a single byte, so only the low eight bits survive: 300 comes back as
				// 44.
				binaryWriter.Write((byte)GetValue());
				return memoryStream.ToArray();
			}
			finally
			{
				((IDisposable)binaryWriter).Dispose();
			}
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public override void Deserialize(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			try
			{
				SetValue(binaryReader.ReadByte());
			}
			finally
			{
				((IDisposable)binaryReader).Dispose();
			}
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}
}
