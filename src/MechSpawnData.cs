using System.IO;
using UnityEngine;

internal sealed class MechSpawnData : SerializableBase
{
    public int spawnPlayerId;
    public Quaternion spawnPointRotation;
    public Vector3 spawnPointPosition;
    public Vector3 spawnVelocity;
    public Vector3 spawnAngularVelocity;

    public MechSpawnData()
    {
    }

    public MechSpawnData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(spawnPlayerId);
            writer.Write(spawnPointRotation.x);
            writer.Write(spawnPointRotation.y);
            writer.Write(spawnPointRotation.z);
            writer.Write(spawnPointRotation.w);
            WriteVector(writer, spawnPointPosition);
            WriteVector(writer, spawnVelocity);
            WriteVector(writer, spawnAngularVelocity);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            spawnPlayerId = reader.ReadInt32();
            spawnPointRotation = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            spawnPointPosition = ReadVector(reader);
            spawnVelocity = ReadVector(reader);
            spawnAngularVelocity = ReadVector(reader);
        }
    }

    private static void WriteVector(BinaryWriter writer, Vector3 value)
    {
        writer.Write(value.x);
        writer.Write(value.y);
        writer.Write(value.z);
    }

    private static Vector3 ReadVector(BinaryReader reader)
    {
        return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }
}
