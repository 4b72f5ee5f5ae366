/// <summary>
/// Network message describing one weapon fire: which weapon, the target point and surface normal,
/// primary and secondary flags, power, target type and the item category and size. Serialize and
/// Deserialize must keep the same field order and widths, since the byte stream carries no field
/// tags.
/// </summary>
internal sealed class FireActionMessage : SerializableBase
{
	public int weaponIndex;

	/// <summary>
	/// Deserialize writes category and size into this existing object, so unless a setter replaced
	/// it, a decoded message carries a WeaponDescriptor.
	/// </summary>
	public ItemDescriptor itemDescriptor = new WeaponDescriptor(ItemCategory.NotAWeapon, ItemSize.NotAWeapon);

	public UnityEngine.Vector3 targetPosition;

	public UnityEngine.Vector3 targetNormal;

	public bool isSecondary;

	public bool isPrimary;

	public TargetType targetType;

	public float power;

	public FireActionMessage()
	{
	}

	public FireActionMessage(byte[] bytes) : base(bytes)
	{
	}

	public void SetFireState(int weaponIndex, ItemDescriptor itemDescriptor, UnityEngine.Vector3 targetPosition, UnityEngine.Vector3 targetNormal, bool isPrimary, bool isSecondary, float power, TargetType targetType)
	{
		this.weaponIndex = weaponIndex;
		this.itemDescriptor = itemDescriptor;
		this.targetPosition = targetPosition;
		this.targetNormal = targetNormal;
		this.isPrimary = isPrimary;
		this.isSecondary = isSecondary;
		this.power = power;
		this.targetType = targetType;
	}

	/// <summary>
	/// Assigns exactly the same fields as SetFireState.
	/// </summary>
	public void ApplyFireState(int weaponIndex, ItemDescriptor itemDescriptor, UnityEngine.Vector3 targetPosition, UnityEngine.Vector3 targetNormal, bool isPrimary, bool isSecondary, float power, TargetType targetType)
	{
		this.weaponIndex = weaponIndex;
		this.itemDescriptor = itemDescriptor;
		this.targetPosition = targetPosition;
		this.targetNormal = targetNormal;
		this.isPrimary = isPrimary;
		this.isSecondary = isSecondary;
		this.power = power;
		this.targetType = targetType;
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
		{
			using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream))
			{
				// The index is cut to one byte, so only 0 to 255 survive a round trip; 300 would
				// arrive as 44.
				binaryWriter.Write((byte)this.weaponIndex);
				// Position and normal components pass through DataCompressor with separate range
				// types, and Deserialize reads each back as a 16-bit value, so the decoded
				// components approximate the sent floats.
				binaryWriter.Write(DataCompressor.CompressFloat(this.targetPosition.x, DataCompressor.CompressionType.FireMissRange));
				binaryWriter.Write(DataCompressor.CompressFloat(this.targetPosition.y, DataCompressor.CompressionType.FireMissRange));
				binaryWriter.Write(DataCompressor.CompressFloat(this.targetPosition.z, DataCompressor.CompressionType.FireMissRange));
				binaryWriter.Write(DataCompressor.CompressFloat(this.targetNormal.x, DataCompressor.CompressionType.NormalRange));
				binaryWriter.Write(DataCompressor.CompressFloat(this.targetNormal.y, DataCompressor.CompressionType.NormalRange));
				binaryWriter.Write(DataCompressor.CompressFloat(this.targetNormal.z, DataCompressor.CompressionType.NormalRange));
				binaryWriter.Write(this.power);
				// Packs isPrimary into bit 0 and isSecondary into bit 1, so both set gives 3 and
				// secondary alone gives 2.
				byte b = 0;
				b |= (byte)((!this.isPrimary) ? 0 : 1);
				b |= (byte)(((!this.isSecondary) ? 0 : 1) << 1);
				// Written straight to the stream between writer calls; BinaryWriter over a
				// MemoryStream writes through, so this byte lands right after power.
				memoryStream.WriteByte(b);
				binaryWriter.Write((byte)this.targetType);
				binaryWriter.Write((int)this.itemDescriptor.itemCategory);
				binaryWriter.Write((int)this.itemDescriptor.itemSize);
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	/// <summary>
	/// Reads the fields in the order Serialize wrote them; a shorter array throws
	/// EndOfStreamException partway, with earlier fields already updated.
	/// </summary>
	public override void Deserialize(byte[] data)
	{
		using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data))
		{
			using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(memoryStream))
			{
				this.weaponIndex = binaryReader.ReadByte();
				this.targetPosition.x = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.FireMissRange);
				this.targetPosition.y = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.FireMissRange);
				this.targetPosition.z = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.FireMissRange);
				this.targetNormal.x = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
				this.targetNormal.y = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
				this.targetNormal.z = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
				this.power = binaryReader.ReadSingle();
				byte b = binaryReader.ReadByte();
				this.isPrimary = ((b & 1) != 0);
				this.isSecondary = ((b >> 1 & 1) != 0);
				this.targetType = (TargetType)binaryReader.ReadByte();
				this.itemDescriptor.itemCategory = (ItemCategory)binaryReader.ReadInt32();
				this.itemDescriptor.itemSize = (ItemSize)binaryReader.ReadInt32();
			}
		}
	}
}
