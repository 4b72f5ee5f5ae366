using System.Collections.Generic;
using System.IO;
using UnityEngine;

internal class WeaponHitMessage : SerializableBase
{
    public int firingMachineId;

    public ItemDescriptor firingWeaponDescriptor;

    public Vector3 impactPosition;

    public Vector3 impactDirection;

    public List<RayHitInfo> rayHits;

    private float _time;

    public WeaponHitMessage()
    {
    }

    public WeaponHitMessage(byte[] data) : base(data)
    {
    }

    public void SetHitData(int index, Vector3 position, Vector3 rotation, ItemDescriptor descriptor, List<RayHitInfo> hits, float time)
    {
        firingMachineId = index;
        impactPosition = position;
        impactDirection = rotation;
        firingWeaponDescriptor = descriptor;
        rayHits = hits;
        _time = time;
    }

    public float GetHitTime()
    {
        return _time;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write((byte)firingMachineId);
                writer.Write((int)firingWeaponDescriptor.itemCategory);
                writer.Write((int)firingWeaponDescriptor.itemSize);
                writer.Write(DataCompressor.CompressFloat(impactPosition.x, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(impactPosition.y, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(impactPosition.z, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(impactDirection.x, DataCompressor.CompressionType.NormalRange));
                writer.Write(DataCompressor.CompressFloat(impactDirection.y, DataCompressor.CompressionType.NormalRange));
                writer.Write(DataCompressor.CompressFloat(impactDirection.z, DataCompressor.CompressionType.NormalRange));
                writer.Write(_time);
                writer.Write((ushort)rayHits.Count);
                for (int i = 0; i < rayHits.Count; i++)
                {
                    RayHitInfo hit = rayHits[i];
                    writer.Write((byte)hit.vin);
                    writer.Write(hit.hitCell.x);
                    writer.Write(hit.hitCell.y);
                    writer.Write(hit.hitCell.z);
                    writer.Write((ushort)hit.hitAmount);
                }
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        rayHits = new List<RayHitInfo>();
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                firingMachineId = reader.ReadByte();
                ItemCategory category = (ItemCategory)reader.ReadInt32();
                ItemSize size = (ItemSize)reader.ReadInt32();
                firingWeaponDescriptor = new WeaponDescriptor(category, size);
                impactPosition.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                impactPosition.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                impactPosition.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                impactDirection.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                impactDirection.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                impactDirection.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                _time = reader.ReadSingle();
                int count = reader.ReadUInt16();
                for (int i = 0; i < count; i++)
                {
                    RayHitInfo hit = new RayHitInfo();
                    hit.vin = reader.ReadByte();
                    hit.hitCell.x = reader.ReadByte();
                    hit.hitCell.y = reader.ReadByte();
                    hit.hitCell.z = reader.ReadByte();
                    hit.hitAmount = reader.ReadUInt16();
                    rayHits.Add(hit);
                }
            }
        }
    }
}
