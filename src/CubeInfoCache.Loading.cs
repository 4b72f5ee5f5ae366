using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed partial class CubeInfoCache
{
    private void OnCubeDefinitionsLoaded(ReadOnlyDictionary<CubeTypeID, CubeDefinition> definitions)
    {
        foreach (KeyValuePair<CubeTypeID, CubeDefinition> definition in definitions)
        {
            CubeEntry entry;
            if (!_entries.TryGetValue(definition.Key, out entry))
            {
                entry = new CubeEntry();
                _entries[definition.Key] = entry;
            }
            entry.CubeType = definition.Value.kind;
            entry.Cooldown = definition.Value.price;
        }
        _typesLoaded = true;
    }

    private void OnRaritiesLoaded(ReadOnlyDictionary<uint, CubeRarityData> rarities)
    {
        foreach (KeyValuePair<uint, CubeRarityData> rarity in rarities)
        {
            CubeEntry entry;
            CubeTypeID cubeType = new CubeTypeID(rarity.Key);
            if (!_entries.TryGetValue(cubeType, out entry))
            {
                entry = new CubeEntry();
                _entries[cubeType] = entry;
            }
            entry.Rarity = rarity.Value.rarity;
        }
        _raritiesLoaded = true;
        LoadingIcon.NotifyLoadingDone();
    }
}
