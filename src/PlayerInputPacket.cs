/*
 * Serializes input state into two bytes. The first is the low byte of inputFlags. The second packs
 * PhysicsSettings booleans, the AimState target flag and the signs of gravityScale and drag.
 * Deserialize rebuilds new PhysicsSettings and AimState from those bits, so magnitudes are lost
 * and only -1, 0 or 1 come back.
 */
using System.IO;
using Mothership;

internal sealed class PlayerInputPacket : SerializableBase
{
	public PlayerInputPacket(byte[] buffer) : base(buffer)
	{
	}

	public PlayerInputPacket(int value1, PhysicsSettings value2, AimState value3)
	{
		this.inputFlags = value1;
		this.inputState = value2;
		this.aimState = value3;
	}

	public PlayerInputPacket(PhysicsSettings value1, AimState value2)
	{
		this.inputState = value1;
		this.aimState = value2;
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// Only the low 8 bits of inputFlags survive; for example, 300 is written as 44.
				binaryWriter.Write((byte)this.inputFlags);
				binaryWriter.Write(this.EncodeFlags());
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	public override void Deserialize(byte[] bytes)
	{
		using (MemoryStream input = new MemoryStream(bytes))
		{
			using (BinaryReader binaryReader = new BinaryReader(input))
			{
				this.inputFlags = (int)binaryReader.ReadByte();
				this.DecodeFlags(binaryReader.ReadByte());
			}
		}
	}

	/// <summary>
	/// Bits 1, 2, 4 and 8 hold booleans. Bits 16 and 32 mark a positive or negative gravityScale,
	/// and 64 and 128 a positive or negative drag; neither bit is set for zero. Example:
	/// useGravity, canCollide and drag -2 give 1+8+128 = 137.
	/// </summary>
	private byte EncodeFlags()
	{
		byte b = 0;
		if (this.inputState.useGravity)
		{
			b |= 1;
		}
		if (this.inputState.isKinematic)
		{
			b |= 2;
		}
		if (this.aimState.HasTarget)
		{
			b |= 4;
		}
		if (this.inputState.canCollide)
		{
			b |= 8;
		}
		if (this.inputState.gravityScale > 0f)
		{
			b |= 16;
		}
		else if (this.inputState.gravityScale < 0f)
		{
			b |= 32;
		}
		if (this.inputState.drag > 0f)
		{
			b |= 64;
		}
		else if (this.inputState.drag < 0f)
		{
			b |= 128;
		}
		return b;
	}

	private void DecodeFlags(byte flags)
	{
		this.inputState = new PhysicsSettings();
		this.aimState = new AimState();
		if ((flags & 1) != 0)
		{
			this.inputState.useGravity = true;
		}
		if ((flags & 2) != 0)
		{
			this.inputState.isKinematic = true;
		}
		if ((flags & 4) != 0)
		{
			this.aimState = new AimState(true);
		}
		if ((flags & 8) != 0)
		{
			this.inputState.canCollide = true;
		}
		if ((flags & 16) != 0)
		{
			this.inputState.gravityScale = 1f;
		}
		else if ((flags & 32) != 0)
		{
			this.inputState.gravityScale = -1f;
		}
		if ((flags & 64) != 0)
		{
			this.inputState.drag = 1f;
		}
		else if ((flags & 128) != 0)
		{
			this.inputState.drag = -1f;
		}
	}

	public int inputFlags;

	public PhysicsSettings inputState;

	public AimState aimState;
}
