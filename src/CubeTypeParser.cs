using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal static class CubeTypeParser
{
    public const string KindKey = "kind";
    public const string PriceKey = "price";
    public const string CpuKey = "cpu";
    public const string HealthKey = "health";
    public const string ItemKey = "item";

    public static Dictionary<CubeTypeID, CubeDefinition> Parse(Dictionary<string, Hashtable> cubeData)
    {
        Dictionary<CubeTypeID, CubeDefinition> definitions = new Dictionary<CubeTypeID, CubeDefinition>();
        foreach (KeyValuePair<string, Hashtable> entry in cubeData)
        {
            CubeTypeID cubeType = new CubeTypeID(Convert.ToUInt32(entry.Key, 16));
            Hashtable fields = entry.Value;
            CubeKind kind = fields.ContainsKey(KindKey) ? (CubeKind)Convert.ToInt32(fields[KindKey]) : CubeKind.Unknown;
            long price = fields.ContainsKey(PriceKey) ? Convert.ToInt64(fields[PriceKey]) : 0L;
            uint cpuRating = fields.ContainsKey(CpuKey) ? Convert.ToUInt32(fields[CpuKey]) : 0u;
            int health = fields.ContainsKey(HealthKey) ? Convert.ToInt32(fields[HealthKey]) : 0;
            ItemDescriptor itemDescriptor = null;
            if (fields.ContainsKey(ItemKey))
            {
                int itemCategory;
                int itemSize;
                ItemDescriptorKey.GetItemInfoFromKey(Convert.ToInt32(fields[ItemKey]), out itemCategory, out itemSize);
                ItemCategory category = (ItemCategory)itemCategory;
                itemDescriptor = category >= ItemCategory.ShieldModule && category <= ItemCategory.TeleportModule ? (ItemDescriptor)new ModuleDescriptor(category, (ItemSize)itemSize) : new WeaponDescriptor(category, (ItemSize)itemSize);
            }
            definitions[cubeType] = new CubeDefinition(cubeType, kind, price, cpuRating, health, itemDescriptor);
        }
        return definitions;
    }
}
