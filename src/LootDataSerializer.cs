using System.Collections.Generic;
using System.IO;
using Loot;

internal static class LootDataSerializer
{
    public static List<LootCrate> Deserialize(byte[] data)
    {
        List<LootCrate> crates = new List<LootCrate>();
        if (data == null || data.Length == 0)
        {
            return crates;
        }
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            int crateCount = reader.ReadInt32();
            for (int i = 0; i < crateCount; i++)
            {
                string guid = reader.ReadString();
                CrateCategory category = (CrateCategory)reader.ReadInt32();
                CrateSource source = (CrateSource)reader.ReadInt32();
                bool awardPremiumItems = reader.ReadBoolean();
                Dictionary<int, string> extraData = new Dictionary<int, string>();
                int extraCount = reader.ReadInt32();
                for (int j = 0; j < extraCount; j++)
                {
                    int key = reader.ReadInt32();
                    extraData[key] = reader.ReadString();
                }
                LootCrate crate = new LootCrate(guid, category, source, awardPremiumItems, extraData);
                int cubeCount = reader.ReadInt32();
                for (int j = 0; j < cubeCount; j++)
                {
                    uint cubeId = reader.ReadUInt32();
                    uint quantity = reader.ReadUInt32();
                    CubeRarity rarity = (CubeRarity)reader.ReadInt32();
                    bool isPremium = reader.ReadBoolean();
                    crate.AddCube(cubeId, quantity, rarity, isPremium);
                }
                crates.Add(crate);
            }
        }
        return crates;
    }
}
