/*
 * Captures a rigidbody's motion state, a separate position and a timestamp, and packs them into a
 * compact binary form and back. Serialize writes two elapsed-time values and the float timestamp,
 * then five vectors of three compressed components each; Deserialize reads the same fields in the
 * same order. The static base times are shared by all instances and every Serialize advances them,
 * so each header measures the time since the previous write anywhere in the process.
 */
using System.IO;
using Simulation;
using UnityEngine;

sealed class RigidbodySnapshot
{
	public float Timestamp;
	public RigidbodyHistoryFrame.RigidbodyState Motion;
	public Vector3 Position;

	/// <summary>
	/// Motion copies the body's state through RigidbodyState, while Position is stored apart from
	/// Motion.Position.
	/// </summary>
	public RigidbodySnapshot(Rigidbody body, Vector3 origin, Vector3 position, float timestamp)
	{
		Timestamp = timestamp;
		Motion = new RigidbodyHistoryFrame.RigidbodyState(body);
		Position = position;
	}

	public RigidbodySnapshot(byte[] bytes)
	{
		Deserialize(bytes);
	}

    #region Time Safety
    /// <summary>
    /// Reference points for the elapsed-time header; moved on by every Serialize and by
    /// ResetTiming.
    /// </summary>
    private static float _baseUnityTime = Time.realtimeSinceStartup;
    private static System.DateTime _baseDotNetTime = System.DateTime.UtcNow;

    /// <summary>
    /// Deserialize consumes 4 + 8 + 4 bytes plus 15 values of 2 bytes each, which comes to 46, this
    /// value.
    /// </summary>
    private static readonly int baseByteOffset = 46;

    public static int Version()
    {
        return baseByteOffset;
    }

    public byte[] Serialize()
    {
        using (MemoryStream m = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                // The header comes first: float seconds of Unity real time and double seconds of
                // UTC time since the previous write.
                WriteBaseTimes(writer);

                writer.Write(Timestamp);
                // Position and angular velocity both use the MachinePosition compression; the
                // center of mass uses MachineMaxSizeWorldSpace.
                DataCompressor.V3Compressed localPositionCompressed = DataCompressor.CompressVector3(Position, DataCompressor.CompressionType.MachinePosition);
                writer.Write(localPositionCompressed.x);
                writer.Write(localPositionCompressed.y);
                writer.Write(localPositionCompressed.z);

                DataCompressor.V3Compressed rbPositionCompressed = DataCompressor.CompressVector3(Motion.Position, DataCompressor.CompressionType.MachinePosition);
                writer.Write(rbPositionCompressed.x);
                writer.Write(rbPositionCompressed.y);
                writer.Write(rbPositionCompressed.z);

                // The rotation is stored as three components only.
                DataCompressor.Q3Compressed rbRotationCompressed = DataCompressor.CompressQuaternion(Motion.Rotation, DataCompressor.CompressionType.MachineRotation);
                writer.Write(rbRotationCompressed.x);
                writer.Write(rbRotationCompressed.y);
                writer.Write(rbRotationCompressed.z);

                DataCompressor.V3Compressed angularVelocityCompressed = DataCompressor.CompressVector3(Motion.AngularVelocity, DataCompressor.CompressionType.MachinePosition);
                writer.Write(angularVelocityCompressed.x);
                writer.Write(angularVelocityCompressed.y);
                writer.Write(angularVelocityCompressed.z);

                DataCompressor.V3Compressed centerOfMassCompressed = DataCompressor.CompressVector3(Motion.CenterOfMass, DataCompressor.CompressionType.MachineMaxSizeWorldSpace);
                writer.Write(centerOfMassCompressed.x);
                writer.Write(centerOfMassCompressed.y);
                writer.Write(centerOfMassCompressed.z);

                // ToArray is taken inside the using blocks, before the writer and stream are
                // disposed.
                return m.ToArray();
            }
        }
    }

    public void Deserialize(byte[] bytes)
    {
        using (MemoryStream m = new MemoryStream(bytes))
        {
            using (BinaryReader reader = new BinaryReader(m))
            {
                // The 12 header bytes are skipped so the reader lands on the timestamp.
                ReadBaseTimes(reader);

                Timestamp = reader.ReadSingle();
                DataCompressor.V3Compressed xx = new DataCompressor.V3Compressed();
                xx.x = reader.ReadInt16();
                xx.y = reader.ReadInt16();
                xx.z = reader.ReadInt16();
                Position = DataCompressor.DecompressVector3(xx, DataCompressor.CompressionType.MachinePosition);
                // A fresh state is created, so only the fields read below are set from the stream.
                Motion = new RigidbodyHistoryFrame.RigidbodyState();
                DataCompressor.V3Compressed pos = new DataCompressor.V3Compressed();
                pos.x = reader.ReadInt16();
                pos.y = reader.ReadInt16();
                pos.z = reader.ReadInt16();
                Motion.Position = DataCompressor.DecompressVector3(pos, DataCompressor.CompressionType.MachinePosition);
                DataCompressor.Q3Compressed rot = new DataCompressor.Q3Compressed();
                rot.x = reader.ReadInt16();
                rot.y = reader.ReadInt16();
                rot.z = reader.ReadInt16();
                Motion.Rotation = DataCompressor.DecompressQuaternion(rot, DataCompressor.CompressionType.MachineRotation);
                DataCompressor.V3Compressed lin = new DataCompressor.V3Compressed();
                lin.x = reader.ReadInt16();
                lin.y = reader.ReadInt16();
                lin.z = reader.ReadInt16();
                Motion.AngularVelocity = DataCompressor.DecompressVector3(lin, DataCompressor.CompressionType.MachinePosition);
                DataCompressor.V3Compressed aabb = new DataCompressor.V3Compressed();
                aabb.x = reader.ReadInt16();
                aabb.y = reader.ReadInt16();
                aabb.z = reader.ReadInt16();
                Motion.CenterOfMass = DataCompressor.DecompressVector3(aabb, DataCompressor.CompressionType.MachineMaxSizeWorldSpace);

                // The world center of mass is not stored; it is rebuilt by rotating the local
                // center and adding the position. For example, identity rotation, center (0,1,0)
                // and position (5,0,0) give (5,1,0).
                Motion.WorldCenterOfMass = (Motion.Rotation * Motion.CenterOfMass) + Motion.Position;
            }
        }
    }

    private void ReadBaseTimes(BinaryReader reader)
    {
        reader.ReadSingle();
        reader.ReadDouble();
    }

    /// <summary>
    /// Makes the next Serialize measure its header from this moment.
    /// </summary>
    internal static void ResetTiming()
    {
        _baseUnityTime = Time.realtimeSinceStartup;
        _baseDotNetTime = System.DateTime.UtcNow;
    }

    private static void WriteBaseTimes(BinaryWriter writer)
    {
        // writes seconds
        writer.Write(Time.realtimeSinceStartup - _baseUnityTime);
        writer.Write((System.DateTime.UtcNow - _baseDotNetTime).TotalSeconds);

        // Advancing the bases after writing makes each header cover only the gap since the
        // previous write.
        _baseUnityTime = Time.realtimeSinceStartup;
        _baseDotNetTime = System.DateTime.UtcNow;
    }
    #endregion
}
