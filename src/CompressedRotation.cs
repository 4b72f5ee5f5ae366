/*
 * Packs an id and two angles into a three-byte message and reads them back. Serialize writes the
 * id as a single byte, then each angle reduced to one byte by DataCompressor under the
 * MachineRotation scheme. Deserialize reads the same three bytes in the same order and expands the
 * angles with the matching decompressor. A byte has only 256 values, so a decoded angle is
 * generally close to the one written rather than equal to it.
 */
using System;
using System.IO;

internal sealed class CompressedRotation : SerializableBase
{
	public int id;

	public float firstAngle;

	public float secondAngle;

	public CompressedRotation(byte[] data)
		: base(data)
	{
	}

	public CompressedRotation(int id, float firstAngle, float secondAngle)
	{
		this.id = id;
		this.firstAngle = firstAngle;
		this.secondAngle = secondAngle;
	}

	public override byte[] Serialize()
	{
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			try
			{
				// The cast keeps only the low eight bits: an id of 300 is written as 44, and
				// Deserialize reads it back as 44.
				binaryWriter.Write((byte)id);
				binaryWriter.Write(DataCompressor.CompressFloatAsByte(firstAngle, DataCompressor.CompressionType.MachineRotation));
				binaryWriter.Write(DataCompressor.CompressFloatAsByte(secondAngle, DataCompressor.CompressionType.MachineRotation));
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
				// Fields are read in the order Serialize wrote them; fewer than three bytes makes
				// BinaryReader throw EndOfStreamException.
				id = binaryReader.ReadByte();
				firstAngle = DataCompressor.DecompressFloatAsByte(binaryReader.ReadByte(), DataCompressor.CompressionType.MachineRotation);
				secondAngle = DataCompressor.DecompressFloatAsByte(binaryReader.ReadByte(), DataCompressor.CompressionType.MachineRotation);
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
