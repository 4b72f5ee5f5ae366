/*
 * Converts a two-level map of int to (uint to uint) to bytes and back. The layout is a count byte,
 * then for each outer entry a key byte, an Int32 inner count, and the inner key and value pairs as
 * UInt32. BinaryWriter writes these little-endian. Deserialize replaces the map with a newly built
 * one, which GetCounts then returns.
 */
using Svelto.DataStructures;
using System;
using System.Collections.Generic;
using System.IO;

sealed class NestedDictionarySerializer : SerializableBase
{
    /// <summary>
    /// The dictionary is kept by reference, so later changes to it show up in Serialize.
    /// </summary>
    public NestedDictionarySerializer(Dictionary<int, Dictionary<uint, uint>> cubeConnections) : base()
    {
        SetConnectionData(cubeConnections);
    }

    public NestedDictionarySerializer(byte[] data) : base(data)
    {
    }

    public Dictionary<int, Dictionary<uint, uint>> GetCounts()
    {
        return _cubeConnections;
    }

    private void SetConnectionData(Dictionary<int, Dictionary<uint, uint>> data)
    {
        _cubeConnections = data;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream mem = new MemoryStream())
        {
            using (BinaryWriter bw = new BinaryWriter(mem))
            {
                // Convert.ToByte throws OverflowException above 255 or below 0, so only up to 255
                // outer entries with keys 0 to 255 can be written. Example: {3: {10: 7}} becomes
                // 01, 03, 01 00 00 00, 0A 00 00 00, 07 00 00 00, 14 bytes in all.
                bw.Write(Convert.ToByte(GetCounts().Count));
                foreach (KeyValuePair<int, Dictionary<uint, uint>> outerKvp in GetCounts())
                {
                    bw.Write(Convert.ToByte(outerKvp.Key));
                    bw.Write(outerKvp.Value.Keys.Count);
                    foreach (KeyValuePair<uint, uint> innerKvp in outerKvp.Value)
                    {
                        bw.Write(innerKvp.Key);
                        bw.Write(innerKvp.Value);
                    }
                }

                return mem.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        SetConnectionData(new Dictionary<int, Dictionary<uint, uint>>());

        using (MemoryStream mem = new MemoryStream(data))
        {
            using (BinaryReader br = new BinaryReader(mem))
            {
                int readDataCount = Convert.ToInt32(br.ReadByte());

                for (int i = 0; i < readDataCount; i++)
                {
                    //rebuild the dictionary based on saved data 
                    int key = Convert.ToInt32(br.ReadByte());
                    Dictionary<uint, uint> subDictionary = new Dictionary<uint, uint>();
                    // A duplicate outer or inner key in the data makes Add throw
                    // ArgumentException. Data that ends early makes BinaryReader throw
                    // EndOfStreamException.
                    GetCounts().Add(key, subDictionary);

                    int innerCount = br.ReadInt32();
                    for (int j = 0; j < innerCount; j++)
                    {
                        uint innerKey = br.ReadUInt32();
                        uint innerValue = br.ReadUInt32();
                        subDictionary.Add(innerKey, innerValue);
                    }
                }
            }
        }
    }

    Dictionary<int, Dictionary<uint, uint>> _cubeConnections;
}
