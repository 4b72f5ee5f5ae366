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

    public override byte[] __n0363739ad3f4350c5e1bbbf9()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(Convert.ToByte((int)MachineType()));
                writer.Write(Weight());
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

    public override void __n5beb63a1cd8fe4a9b3655bc3(byte[] data)
    {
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
