/*
 * Holds per-key machine counts, an activation kind and a weight, and converts them to and from a
 * byte array. The layout is one byte for the kind, a four-byte float weight and a four-byte entry
 * count, followed by each key and value as four-byte unsigned integers, so Deserialize must read
 * in exactly that order.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class MachineStateData2 : SerializableBase
{
    private Dictionary<uint, uint> machineCounts;
    private ActivationKind machineType;
    private float weight;

    public MachineStateData2(Dictionary<uint, uint> counts, ActivationKind type, float machineWeight)
    {
        machineType = type;
        machineCounts = counts;
        weight = machineWeight;
    }

    public MachineStateData2(byte[] data) : base(data)
    {
    }

    public Dictionary<uint, uint> MachineCounts()
    {
        return machineCounts;
    }

    public ActivationKind MachineType()
    {
        return machineType;
    }

    public float Weight()
    {
        return weight;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Convert.ToByte throws OverflowException for kinds outside 0 to 255.
                writer.Write(Convert.ToByte((int)MachineType()));
                writer.Write(Weight());
                // Writing the count first tells Deserialize how many pairs follow; one entry, for
                // example, gives 1 + 4 + 4 + 8 = 17 bytes.
                writer.Write(MachineCounts().Count);
                foreach (KeyValuePair<uint, uint> pair in MachineCounts())
                {
                    writer.Write(pair.Key);
                    writer.Write(pair.Value);
                }
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        // A fresh dictionary replaces any earlier counts, and a repeated key in the data makes Add
        // throw.
        machineCounts = new Dictionary<uint, uint>();
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                machineType = (ActivationKind)Convert.ToInt32(reader.ReadByte());
                weight = reader.ReadSingle();
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    uint key = reader.ReadUInt32();
                    uint value = reader.ReadUInt32();
                    MachineCounts().Add(key, value);
                }
            }
        }
    }
}
