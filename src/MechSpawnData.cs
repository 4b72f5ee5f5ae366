using System.IO;
using UnityEngine;

internal sealed class MechSpawnData : SerializableBase
{
    public int dxj;
    public Quaternion dxi;
    public Vector3 dxh;
    public Vector3 dxk;
    public Vector3 dxl;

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
            writer.Write(dxj);
            writer.Write(dxi.x);
            writer.Write(dxi.y);
            writer.Write(dxi.z);
            writer.Write(dxi.w);
            WriteVector(writer, dxh);
            WriteVector(writer, dxk);
            WriteVector(writer, dxl);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            dxj = reader.ReadInt32();
            dxi = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            dxh = ReadVector(reader);
            dxk = ReadVector(reader);
            dxl = ReadVector(reader);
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
