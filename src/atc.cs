using System.Collections.Generic;
using System.IO;
using UnityEngine;

internal class atc : SerializableBase
{
    public int rmy;

    public ItemDescriptor rmz;

    public Vector3 rna;

    public Vector3 rnb;

    public List<RayHitInfo> rnc;

    private float _time;

    public atc()
    {
    }

    public atc(byte[] data) : base(data)
    {
    }

    public void rng(int index, Vector3 position, Vector3 rotation, ItemDescriptor descriptor, List<RayHitInfo> hits, float time)
    {
        rmy = index;
        rna = position;
        rnb = rotation;
        rmz = descriptor;
        rnc = hits;
        _time = time;
    }

    public float rne()
    {
        return _time;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write((byte)rmy);
                writer.Write((int)rmz.itemCategory);
                writer.Write((int)rmz.itemSize);
                writer.Write(DataCompressor.CompressFloat(rna.x, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(rna.y, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(rna.z, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(rnb.x, DataCompressor.CompressionType.NormalRange));
                writer.Write(DataCompressor.CompressFloat(rnb.y, DataCompressor.CompressionType.NormalRange));
                writer.Write(DataCompressor.CompressFloat(rnb.z, DataCompressor.CompressionType.NormalRange));
                writer.Write(_time);
                writer.Write((ushort)rnc.Count);
                for (int i = 0; i < rnc.Count; i++)
                {
                    RayHitInfo hit = rnc[i];
                    writer.Write((byte)hit.vin);
                    writer.Write(hit.vio.x);
                    writer.Write(hit.vio.y);
                    writer.Write(hit.vio.z);
                    writer.Write((ushort)hit.vip);
                }
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        rnc = new List<RayHitInfo>();
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                rmy = reader.ReadByte();
                ItemCategory category = (ItemCategory)reader.ReadInt32();
                ItemSize size = (ItemSize)reader.ReadInt32();
                rmz = new WeaponDescriptor(category, size);
                rna.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                rna.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                rna.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                rnb.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                rnb.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                rnb.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                _time = reader.ReadSingle();
                int count = reader.ReadUInt16();
                for (int i = 0; i < count; i++)
                {
                    RayHitInfo hit = new RayHitInfo();
                    hit.vin = reader.ReadByte();
                    hit.vio.x = reader.ReadByte();
                    hit.vio.y = reader.ReadByte();
                    hit.vio.z = reader.ReadByte();
                    hit.vip = reader.ReadUInt16();
                    rnc.Add(hit);
                }
            }
        }
    }
}
