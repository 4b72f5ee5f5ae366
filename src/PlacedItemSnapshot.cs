/*
 * Adds a bounding box, given by min and max corners, to the hit data of WeaponHitMessage.
 * Serialize writes the six compressed bound components first, then the base message's bytes with
 * an int length prefix. Deserialize reads them back in exactly that order.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

internal sealed class PlacedItemSnapshot : WeaponHitMessage
{
    public Vector3 boundsMin;

    public Vector3 boundsMax;

    public PlacedItemSnapshot()
    {
    }

    public PlacedItemSnapshot(byte[] data) : base(data)
    {
    }

    /// <summary>
    /// Base hit data is set before the bounds; the two parts are independent, so the order has no
    /// effect on the result.
    /// </summary>
    public void SetPlacement(Vector3 min, Vector3 max, Vector3 position, Vector3 rotation, int index, ItemDescriptor descriptor, List<RayHitInfo> hits, float time)
    {
        this.SetHitData(index, position, rotation, descriptor, hits, time);
        this.boundsMin = min;
        this.boundsMax = max;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(DataCompressor.CompressFloat(this.boundsMin.x, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(this.boundsMin.y, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(this.boundsMin.z, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(this.boundsMax.x, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(this.boundsMax.y, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(this.boundsMax.z, DataCompressor.CompressionType.MachinePosition));
                // The length prefix lets Deserialize take exactly the base payload. Example: if
                // the six bounds are 16-bit values, as Deserialize reads them, and the base
                // payload is 20 bytes, the output is 12 + 4 + 20 = 36 bytes.
                byte[] baseData = base.Serialize();
                writer.Write(baseData.Length);
                writer.Write(baseData);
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
                // Order must mirror Serialize: min x, y, z, then max x, y, z. ReadInt16 throws
                // EndOfStreamException when the data is too short.
                this.boundsMin.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                this.boundsMin.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                this.boundsMin.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                this.boundsMax.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                this.boundsMax.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                this.boundsMax.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                int length = reader.ReadInt32();
                // ReadBytes returns fewer than length bytes if the stream ends early, and that
                // shorter array goes straight to the base deserializer.
                byte[] baseData = reader.ReadBytes(length);
                base.Deserialize(baseData);
            }
        }
    }
}
