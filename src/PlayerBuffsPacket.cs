/*
 * Carries a slot number and four float buff values as a fixed 20-byte record. Serialize writes the
 * slot as a 32-bit integer, then the cube health, damage, healing and shield buffs as 32-bit
 * floats, in that order. Deserialize reads the same layout back into a new PlayerBuffsData. The
 * byte-array constructor calls Deserialize directly, so a packet built from data holds exactly
 * what was read.
 */
using System;
using System.IO;

internal sealed class PlayerBuffsPacket : SerializableBase
{
	private PlayerBuffsData buffs;

	private int slot;

	public PlayerBuffsPacket(PlayerBuffsData buffs, int slot)
	{
		SetBuffs(buffs);
		SetSlot(slot);
	}

	public PlayerBuffsPacket(byte[] data)
	{
		Deserialize(data);
	}

	public PlayerBuffsData GetBuffs()
	{
		return buffs;
	}

	private void SetBuffs(PlayerBuffsData value)
	{
		buffs = value;
	}

	public int GetSlot()
	{
		return slot;
	}

	private void SetSlot(int value)
	{
		slot = value;
	}

	public override byte[] Serialize()
	{
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			try
			{
				// The field order here is the wire format: Deserialize must read the slot first,
				// then the four buffs in this same order.
				binaryWriter.Write(GetSlot());
				binaryWriter.Write(GetBuffs().cubeHealthBuff);
				binaryWriter.Write(GetBuffs().damageBuff);
				binaryWriter.Write(GetBuffs().healingBuff);
				binaryWriter.Write(GetBuffs().shieldsBuff);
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
				// Input shorter than 20 bytes makes BinaryReader throw EndOfStreamException before
				// SetBuffs runs; any bytes past the twentieth are ignored.
				SetSlot(binaryReader.ReadInt32());
				PlayerBuffsData buffsData;
				buffsData = new PlayerBuffsData();
				buffsData.cubeHealthBuff = binaryReader.ReadSingle();
				buffsData.damageBuff = binaryReader.ReadSingle();
				buffsData.healingBuff = binaryReader.ReadSingle();
				buffsData.shieldsBuff = binaryReader.ReadSingle();
				SetBuffs(buffsData);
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
