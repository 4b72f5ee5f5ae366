/*
 * Packet that carries a position, compressed with DataCompressor's MachinePosition scheme into
 * three components for the wire and decompressed on read. Both directions log the position
 * alongside its compressed form.
 */
using System.IO;
using UnityEngine;

internal sealed class Vector3Packet : SerializableBase
{
	public Vector3 Position;
	
	public Vector3Packet(Vector3 position)
	{
		Position = position;
	}
	
	public Vector3Packet(byte[] data) : base(data)
	{
	}
	
	public override byte[] Serialize()
	{
		using(MemoryStream mStrm = new MemoryStream())
			using(BinaryWriter binWriter = new BinaryWriter(mStrm))
		{
			var dataCompressed = DataCompressor.CompressVector3(Position, DataCompressor.CompressionType.MachinePosition);
			
			// The x, y, z write order must match Deserialize, which reads three Int16 values in
			// that order.
			binWriter.Write (dataCompressed.x);
			binWriter.Write (dataCompressed.y);
			binWriter.Write (dataCompressed.z);
			Utility.Console.Log ("Hit3 Compressed: " + Position + " uncompressed " + dataCompressed + StringResolver.ResolveString(1518514717));
			return mStrm.ToArray();
		}
	}
	
	public override void Deserialize(byte[] data)
	{
		using(MemoryStream mStrm = new MemoryStream(data))
			using(BinaryReader binReader = new BinaryReader(mStrm))
		{
			var dataCompressed = new DataCompressor.V3Compressed();
			
			dataCompressed.x = binReader.ReadInt16();
			dataCompressed.y = binReader.ReadInt16();
			dataCompressed.z = binReader.ReadInt16();
			
			// Position is set from the decompressed components, not from the sender's original
			// vector.
			Position = DataCompressor.DecompressVector3(dataCompressed, DataCompressor.CompressionType.MachinePosition);
			
			Utility.Console.Log ("Hit3 Compressed: " + Position + " uncompressed " + dataCompressed + StringResolver.ResolveString(1518514717));
		}
	}
}
