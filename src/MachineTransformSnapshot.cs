/*
 * Binary form of a machine's motion state: two position and rotation pairs compressed through
 * DataCompressor, followed by a frame index, a timestamp, a speed and a one-byte throttle.
 * Serialize and Deserialize must handle the fields in the same order, because the stream carries
 * no tags or lengths.
 */
using System.IO;
using UnityEngine;

internal sealed class MachineTransformSnapshot : SerializableBase
{
	public MachineTransformSnapshot(byte[] data) : base(data)
	{
	}

	public override byte[] Serialize()
	{
		MemoryStream memoryStream = new MemoryStream();
		byte[] result;
		using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
		{
			// The pairs are interleaved as position 0, rotation 0, position 1, rotation 1, each
			// written as three compressed components.
			DataCompressor.V3Compressed v3Compressed = DataCompressor.CompressVector3(this.positions[0], DataCompressor.CompressionType.MachinePosition);
			binaryWriter.Write(v3Compressed.x);
			binaryWriter.Write(v3Compressed.y);
			binaryWriter.Write(v3Compressed.z);
			DataCompressor.Q3Compressed q3Compressed = DataCompressor.CompressQuaternion(this.rotations[0], DataCompressor.CompressionType.MachineRotation);
			binaryWriter.Write(q3Compressed.x);
			binaryWriter.Write(q3Compressed.y);
			binaryWriter.Write(q3Compressed.z);
			v3Compressed = DataCompressor.CompressVector3(this.positions[1], DataCompressor.CompressionType.MachinePosition);
			binaryWriter.Write(v3Compressed.x);
			binaryWriter.Write(v3Compressed.y);
			binaryWriter.Write(v3Compressed.z);
			q3Compressed = DataCompressor.CompressQuaternion(this.rotations[1], DataCompressor.CompressionType.MachineRotation);
			binaryWriter.Write(q3Compressed.x);
			binaryWriter.Write(q3Compressed.y);
			binaryWriter.Write(q3Compressed.z);
			binaryWriter.Write(this.frameIndex);
			binaryWriter.Write(this.timeStamp);
			binaryWriter.Write(this.speed);
			// Throttle is quantized to a byte by truncation, so it must lie between 0 and 1; 0.5
			// becomes 127 and reads back as about 0.498.
			binaryWriter.Write((byte)(this.throttle * 255f));
			// Taken before the writer and its underlying stream are disposed.
			result = memoryStream.ToArray();
		}
		return result;
	}

	public override void Deserialize(byte[] data)
	{
		MemoryStream input = new MemoryStream(data);
		using (BinaryReader binaryReader = new BinaryReader(input))
		{
			// Each compressed component is read as a 16-bit integer, so the writer must emit
			// components of that same width.
			DataCompressor.V3Compressed compressedPos = new DataCompressor.V3Compressed
			{
				x = binaryReader.ReadInt16(),
				y = binaryReader.ReadInt16(),
				z = binaryReader.ReadInt16()
			};
			this.positions[0] = DataCompressor.DecompressVector3(compressedPos, DataCompressor.CompressionType.MachinePosition);
			DataCompressor.Q3Compressed compressedRot = new DataCompressor.Q3Compressed
			{
				x = binaryReader.ReadInt16(),
				y = binaryReader.ReadInt16(),
				z = binaryReader.ReadInt16()
			};
			this.rotations[0] = DataCompressor.DecompressQuaternion(compressedRot, DataCompressor.CompressionType.MachineRotation);
			compressedPos = new DataCompressor.V3Compressed
			{
				x = binaryReader.ReadInt16(),
				y = binaryReader.ReadInt16(),
				z = binaryReader.ReadInt16()
			};
			this.positions[1] = DataCompressor.DecompressVector3(compressedPos, DataCompressor.CompressionType.MachinePosition);
			compressedRot = new DataCompressor.Q3Compressed
			{
				x = binaryReader.ReadInt16(),
				y = binaryReader.ReadInt16(),
				z = binaryReader.ReadInt16()
			};
			this.rotations[1] = DataCompressor.DecompressQuaternion(compressedRot, DataCompressor.CompressionType.MachineRotation);
			// After the four compressed blocks come a 32-bit integer and two 32-bit floats, read
			// in the order they were written.
			this.frameIndex = binaryReader.ReadInt32();
			this.timeStamp = binaryReader.ReadSingle();
			this.speed = binaryReader.ReadSingle();
			this.throttle = (float)binaryReader.ReadByte() / 255f;
		}
	}

	/// <summary>
	/// Fixed at two entries; Deserialize overwrites them in place, and Serialize reads only indices
	/// 0 and 1.
	/// </summary>
	public Vector3[] positions = new Vector3[2];

	public Quaternion[] rotations = new Quaternion[2];

	public int frameIndex;

	public float timeStamp;

	public float speed;

	public float throttle;
}
