/*
 * Packs a LaneKind, a position and a rotation into bytes and reads them back. Serialize compresses
 * the position and the rotation through DataCompressor. It writes the three position components,
 * then the three rotation components, then Kind as one byte. Deserialize reads those fields in the
 * same order, each compressed component as Int16, and decompresses them with the same
 * CompressionType values. Changing the order, a field width or a compression type on one side
 * breaks decoding on the other.
 */
using System.IO;
using UnityEngine;

internal sealed class PositionRotationData : SerializableBase
{
	public LaneKind Kind;

	public Vector3 Position;

	public Quaternion Rotation;

	public PositionRotationData(byte[] data) : base(data)
	{
	}

	/// <summary>
	/// Sets the fields directly for a value that is about to be serialized.
	/// </summary>
	public PositionRotationData(LaneKind kind, Vector3 position, Quaternion rotation) : base()
	{
		this.Position = position;
		this.Rotation = rotation;
		this.Kind = kind;
	}

	public override byte[] Serialize()
	{
		MemoryStream memoryStream = new MemoryStream();
		byte[] result;
		try
		{
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			try
			{
				DataCompressor.V3Compressed v3Compressed = DataCompressor.CompressVector3(this.Position, DataCompressor.CompressionType.MachinePosition);
				// The rotation is carried as three compressed components, not four.
				DataCompressor.Q3Compressed q3Compressed = DataCompressor.CompressQuaternion(this.Rotation, DataCompressor.CompressionType.MachineRotation);
				binaryWriter.Write(v3Compressed.x);
				binaryWriter.Write(v3Compressed.y);
				binaryWriter.Write(v3Compressed.z);
				binaryWriter.Write(q3Compressed.x);
				binaryWriter.Write(q3Compressed.y);
				binaryWriter.Write(q3Compressed.z);
				// Kind is stored in one byte, so only the low 8 bits of its value survive the
				// cast.
				binaryWriter.Write((byte)this.Kind);
				// The array is taken before the writer and stream are disposed.
				result = memoryStream.ToArray();
			}
			finally
			{
				if (binaryWriter != null)
				{
					((global::System.IDisposable)binaryWriter).Dispose();
				}
			}
		}
		finally
		{
			if (memoryStream != null)
			{
				((global::System.IDisposable)memoryStream).Dispose();
			}
		}
		return result;
	}

	public override void Deserialize(byte[] data)
	{
		// Data shorter than the layout makes BinaryReader throw EndOfStreamException, possibly
		// after Position and Rotation have been set.
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			try
			{
				DataCompressor.V3Compressed v3Compressed = new DataCompressor.V3Compressed();
				DataCompressor.Q3Compressed q3Compressed = new DataCompressor.Q3Compressed();
				v3Compressed.x = binaryReader.ReadInt16();
				v3Compressed.y = binaryReader.ReadInt16();
				v3Compressed.z = binaryReader.ReadInt16();
				q3Compressed.x = binaryReader.ReadInt16();
				q3Compressed.y = binaryReader.ReadInt16();
				q3Compressed.z = binaryReader.ReadInt16();
				this.Position = DataCompressor.DecompressVector3(v3Compressed, DataCompressor.CompressionType.MachinePosition);
				this.Rotation = DataCompressor.DecompressQuaternion(q3Compressed, DataCompressor.CompressionType.MachineRotation);
				// Kind is read last, matching where Serialize wrote it.
				this.Kind = (LaneKind)binaryReader.ReadByte();
			}
			finally
			{
				if (binaryReader != null)
				{
					((global::System.IDisposable)binaryReader).Dispose();
				}
			}
		}
		finally
		{
			if (memoryStream != null)
			{
				((global::System.IDisposable)memoryStream).Dispose();
			}
		}
	}
}
