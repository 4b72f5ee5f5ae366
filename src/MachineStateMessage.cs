/// <summary>
/// Network message holding a machine's position and rotation, two small state values and a grid
/// position. Serialize writes six compressed floats, two state bytes and three grid bytes, and
/// Deserialize must read them back in that same order.
/// </summary>
internal sealed class MachineStateMessage : SerializableBase
{
	public UnityEngine.Vector3 machinePosition;

	public UnityEngine.Vector3 machineRotation;

	public int stateA;

	public int stateB;

	public Byte3 position;

	public MachineStateMessage()
	{
	}

	public MachineStateMessage(byte[] bytes) : base(bytes)
	{
	}

	/// <summary>
	/// id goes to stateA and accelerationLevel to stateB.
	/// </summary>
	public void SetState(UnityEngine.Vector3 position, UnityEngine.Vector3 rotation, int id, int accelerationLevel, Byte3 gridPos)
	{
		this.machinePosition = position;
		this.machineRotation = rotation;
		this.stateA = id;
		this.stateB = accelerationLevel;
		this.position = gridPos;
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
		{
			using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream))
			{
				binaryWriter.Write(DataCompressor.CompressFloat(this.machinePosition.x, DataCompressor.CompressionType.MachinePosition));
				binaryWriter.Write(DataCompressor.CompressFloat(this.machinePosition.y, DataCompressor.CompressionType.MachinePosition));
				binaryWriter.Write(DataCompressor.CompressFloat(this.machinePosition.z, DataCompressor.CompressionType.MachinePosition));
				// Rotation components also use the MachinePosition compression type, so they share
				// its range and are read back as 16-bit values.
				binaryWriter.Write(DataCompressor.CompressFloat(this.machineRotation.x, DataCompressor.CompressionType.MachinePosition));
				binaryWriter.Write(DataCompressor.CompressFloat(this.machineRotation.y, DataCompressor.CompressionType.MachinePosition));
				binaryWriter.Write(DataCompressor.CompressFloat(this.machineRotation.z, DataCompressor.CompressionType.MachinePosition));
				// Both state values are cut to one byte, so 260 would arrive as 4 and negative
				// values come back in the range 0 to 255.
				binaryWriter.Write((byte)this.stateA);
				binaryWriter.Write((byte)this.stateB);
				binaryWriter.Write(this.position.x);
				binaryWriter.Write(this.position.y);
				binaryWriter.Write(this.position.z);
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	/// <summary>
	/// Overwrites the fields in place in the order Serialize wrote them; a short array throws
	/// EndOfStreamException after earlier fields are already set.
	/// </summary>
	public override void Deserialize(byte[] data)
	{
		using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data))
		{
			using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(memoryStream))
			{
				this.machinePosition.x = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
				this.machinePosition.y = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
				this.machinePosition.z = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
				this.machineRotation.x = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
				this.machineRotation.y = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
				this.machineRotation.z = DataCompressor.DecompressFloat(binaryReader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
				this.stateA = binaryReader.ReadByte();
				this.stateB = binaryReader.ReadByte();
				// Each grid coordinate is read as a single byte.
				this.position.x = binaryReader.ReadByte();
				this.position.y = binaryReader.ReadByte();
				this.position.z = binaryReader.ReadByte();
			}
		}
	}
}
