/*
 * Encodes a batch of weapon-fire hits and the firing weapon's descriptor into a compact message,
 * and rebuilds it. Serialize writes a count byte and a sequence byte. For each entry it then
 * writes six compressed position and normal components, a flag byte and a target-type byte. It
 * ends with the time offset and the weapon's category and size. Deserialize reads the same layout
 * and appends entries to the existing lists. With 16-bit components each entry takes 14 bytes, so
 * three entries make a 2 + 42 + 4 + 8 = 56-byte message.
 */
using System;
using System.IO;
using UnityEngine;

using FasterListVector3 = Svelto.DataStructures.FasterList<UnityEngine.Vector3>;
using FasterListBool = Svelto.DataStructures.FasterList<bool>;
using FasterListTargetType = Svelto.DataStructures.FasterList<TargetType>;

sealed class WeaponFireData : SerializableBase
{
    /// <summary>
    /// Both values travel as a single byte, so anything above 255 wraps; 300 is sent as 44.
    /// </summary>
    public Int32 entryCount;
    public Int32 sequence;

    public Single timeOffset;

    public FasterListVector3 hitPositions = new FasterListVector3();
    public FasterListVector3 hitNormals = new FasterListVector3();
    public FasterListBool secondaryFlags = new FasterListBool();
    public FasterListBool primaryFlags = new FasterListBool();
    public FasterListTargetType targetTypes = new FasterListTargetType();

    /// <summary>
    /// The default descriptor marks no weapon. Deserialize overwrites its category and size in
    /// place.
    /// </summary>
    public ItemDescriptor weapon = new WeaponDescriptor(ItemCategory.NotAWeapon, ItemSize.NotAWeapon);

    public WeaponFireData()
    {
    }

    public WeaponFireData(Byte[] bytes) : base(bytes)
    {
    }

    /// <summary>
    /// The caller's lists are stored as given. Each must hold at least entryCount items, because
    /// Serialize indexes every list below entryCount.
    /// </summary>
    public void Set(
        Int32 entryCount, Int32 sequence, ItemDescriptor weapon, FasterListVector3 hitPositions, FasterListVector3 hitNormals,
        FasterListBool secondaryFlags, FasterListBool primaryFlags, Single timeOffset, FasterListTargetType targetTypes)
    {
        this.entryCount = entryCount;
        this.sequence = sequence;
        this.hitPositions = hitPositions;
        this.hitNormals = hitNormals;
        this.secondaryFlags = secondaryFlags;
        this.primaryFlags = primaryFlags;
        this.targetTypes = targetTypes;
        this.weapon = weapon;
        this.timeOffset = timeOffset;
    }

    override public Byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write((Byte)entryCount);
                writer.Write((Byte)sequence);

                // Entries are written from last to first; with entryCount 3 the order is index 2,
                // 1, 0.
                for (Int32 i = entryCount - 1; i >= 0; --i)
                {
                    writer.Write(DataCompressor.CompressFloat(hitPositions[i].x, DataCompressor.CompressionType.FireMissRange));
                    writer.Write(DataCompressor.CompressFloat(hitPositions[i].y, DataCompressor.CompressionType.FireMissRange));
                    writer.Write(DataCompressor.CompressFloat(hitPositions[i].z, DataCompressor.CompressionType.FireMissRange));
                    writer.Write(DataCompressor.CompressFloat(hitNormals[i].x, DataCompressor.CompressionType.NormalRange));
                    writer.Write(DataCompressor.CompressFloat(hitNormals[i].y, DataCompressor.CompressionType.NormalRange));
                    writer.Write(DataCompressor.CompressFloat(hitNormals[i].z, DataCompressor.CompressionType.NormalRange));

                    // Bit 0 holds the primary flag and bit 1 the secondary flag. Primary only
                    // gives 1, and both flags give 3.
                    Byte patternByte = 0;
                    patternByte |= (Byte)(primaryFlags[i] ? 1 : 0);
                    patternByte |= (Byte)((secondaryFlags[i] ? 1 : 0) << 1);

                    // This byte goes straight to the stream. The order is preserved because each
                    // BinaryWriter.Write call has already passed its bytes to the stream.
                    stream.WriteByte(patternByte);
                    writer.Write((Byte)targetTypes[i]);
                }

                writer.Write(timeOffset);

                writer.Write((Int32)weapon.itemCategory);
                writer.Write((Int32)weapon.itemSize);

                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] byte4Message)
    {
        using (MemoryStream stream = new MemoryStream(byte4Message))
        {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream))
            {
                entryCount = reader.ReadByte();
                sequence = reader.ReadByte();

                // Entries are appended in the order read, which reverses the sender's order: a
                // sender's [A, B, C] arrives as [C, B, A]. A count of 0 skips straight to the time
                // offset.
                for (Int32 i = entryCount - 1; i >= 0; --i)
                {
                    Vector3 position = Vector3.zero;
                    Vector3 normal = Vector3.zero;

                    position.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.FireMissRange);
                    position.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.FireMissRange);
                    position.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.FireMissRange);
                    normal.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                    normal.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                    normal.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);

                    Byte patternByte = reader.ReadByte();
                    Boolean primaryFlag = (patternByte & 1) != 0;
                    Boolean secondaryFlag = ((patternByte >> 1) & 1) != 0;

                    TargetType targetType = (TargetType)reader.ReadByte();

                    // The lists are not cleared first, so new entries follow any that are already
                    // present.
                    this.hitPositions.Add(position);
                    this.hitNormals.Add(normal);
                    this.primaryFlags.Add(primaryFlag);
                    this.secondaryFlags.Add(secondaryFlag);
                    this.targetTypes.Add(targetType);
                }

                timeOffset = reader.ReadSingle();

                weapon.itemCategory = (ItemCategory)reader.ReadInt32();
                weapon.itemSize = (ItemSize)reader.ReadInt32();
            }
        }
    }
}
