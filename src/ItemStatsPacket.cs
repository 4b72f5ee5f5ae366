/*
 * Writes rank and slot as one byte each, then Weight as a 4-byte float, and Deserialize reads them
 * back in that same order.
 */
using System.IO;

internal sealed class ItemStatsPacket : SerializableBase
{
	public float Weight;
	public int Rank;
	public int Slot;

	public ItemStatsPacket(byte[] data) : base(data)
	{
	}

	public ItemStatsPacket(float weight, int rank)
	{
		Weight = weight;
		Rank = rank;
	}

	public override byte[] Serialize()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				// The byte cast keeps only the low 8 bits, so a rank of 300 is written as 44.
				writer.Write((byte)Rank);
				writer.Write((byte)Slot);
				writer.Write(Weight);
				return stream.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			using (BinaryReader reader = new BinaryReader(stream))
			{
				Rank = reader.ReadByte();
				Slot = reader.ReadByte();
				Weight = reader.ReadSingle();
			}
		}
	}
}
