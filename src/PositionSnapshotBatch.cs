/*
 * Packs a list of ShotParametersData into a compact binary form and back. The layout is an int32
 * count; then, when the count is positive, a one-byte shot index and a float range shared by every
 * entry; then 11 bytes per entry: three cell bytes, three compressed 16-bit positions, a flag byte
 * and a target type byte. Deserialize must read in exactly the order Serialize writes.
 */
using System;
using System.IO;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class PositionSnapshotBatch : SerializableBase
{
	public FasterList<ShotParametersData> Entries;

	public int Kind;

	public float Timestamp;

	public PositionSnapshotBatch(FasterList<ShotParametersData> entries)
	{
		this.Entries = entries;
	}

	public PositionSnapshotBatch()
	{
		this.Entries = new FasterList<ShotParametersData>();
	}

	public PositionSnapshotBatch(byte[] rawData) : base(rawData)
	{
	}

	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write(this.Entries.Count);
				if (this.Entries.Count > 0)
				{
					// Only the first entry's shotIndex and range are written, and on read every
					// entry gets these values; shotIndex keeps just its low byte, so 300 comes
					// back as 44.
					binaryWriter.Write((byte)this.Entries[0].shotIndex);
					binaryWriter.Write(this.Entries[0].range);
				}
				for (int i = 0; i < this.Entries.Count; i++)
				{
					ShotParametersData action = this.Entries[i];
					binaryWriter.Write(action.targetCell.x);
					binaryWriter.Write(action.targetCell.y);
					binaryWriter.Write(action.targetCell.z);
					binaryWriter.Write(DataCompressor.CompressFloat(action.position.x, DataCompressor.CompressionType.MachinePosition));
					binaryWriter.Write(DataCompressor.CompressFloat(action.position.y, DataCompressor.CompressionType.MachinePosition));
					binaryWriter.Write(DataCompressor.CompressFloat(action.position.z, DataCompressor.CompressionType.MachinePosition));
					byte b = 0;
					// Each flag takes one bit, from bit 0 to bit 5, so a critical, chained shot
					// gives 1 | 8 = 9.
					b |= (byte)((!action.isCritical) ? 0 : 1);
					b |= (byte)((!action.isHealing) ? 0 : 2);
					b |= (byte)((!action.isShielded) ? 0 : 4);
					b |= (byte)((!action.isChained) ? 0 : 8);
					b |= (byte)((!action.isExplosive) ? 0 : 16);
					b |= (byte)((!action.isPersistent) ? 0 : 32);
					memoryStream.WriteByte(b);
					binaryWriter.Write((byte)action.targetType);
				}
				return memoryStream.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				int num = binaryReader.ReadInt32();
				if (num > 0)
				{
					// The capacity is capped by what the remaining bytes can hold: after the
					// 5-byte header each entry takes 11 bytes, so a 31-byte buffer gives (27 - 5)
					// / 11 = 2 even if the count claims more.
					long available = Math.Max(0L, (memoryStream.Length - memoryStream.Position - 5L) / 11L);
					this.Entries = new FasterList<ShotParametersData>((int)Math.Min((long)num, available));
					this.Kind = (int)binaryReader.ReadByte();
					this.Timestamp = binaryReader.ReadSingle();
				}
				else
				{
					// With a zero or negative count, Kind and Timestamp keep their previous
					// values.
					this.Entries = new FasterList<ShotParametersData>();
				}
				// The loop still runs for the declared count, and a buffer too short for it makes
				// BinaryReader throw EndOfStreamException.
				for (int i = 0; i < num; i++)
				{
					ShotParametersData item = new ShotParametersData();
					item.shotIndex = this.Kind;
					item.range = this.Timestamp;
					item.targetCell = default(Byte3);
					item.targetCell.x = binaryReader.ReadByte();
					item.targetCell.y = binaryReader.ReadByte();
					item.targetCell.z = binaryReader.ReadByte();
					item.position.x = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
					item.position.y = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
					item.position.z = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
					byte b = binaryReader.ReadByte();
					item.isCritical = (((int)b & 1) != 0);
					item.isHealing = (((int)(b >> 1) & 1) != 0);
					item.isShielded = (((int)(b >> 2) & 1) != 0);
					item.isChained = (((int)(b >> 3) & 1) != 0);
					item.isExplosive = (((int)(b >> 4) & 1) != 0);
					item.isPersistent = (((int)(b >> 5) & 1) != 0);
					item.targetType = (TargetType)binaryReader.ReadByte();
					this.Entries.Add(item);
				}
			}
		}
	}
}
