using System.Collections.Generic;
using Svelto.DataStructures;

sealed partial class CubeRarityService
{
    private void OnSceneMapReceived(ReadOnlyDictionary<CubeTypeID, CubeDefinition> definitions)
    {
        foreach (KeyValuePair<CubeTypeID, CubeDefinition> definition in definitions)
        {
            if (!_spawnMaps.ContainsKey(definition.Key))
            {
                _spawnMaps[definition.Key] = new RarityEntry();
            }
        }
        _isMapReceived = true;
    }

    private void OnRarityDataReceived(ReadOnlyDictionary<uint, CubeRarityData> rarities)
    {
        foreach (KeyValuePair<uint, CubeRarityData> rarity in rarities)
        {
            CubeTypeID cubeType = new CubeTypeID(rarity.Key);
            RarityEntry entry;
            if (!_spawnMaps.TryGetValue(cubeType, out entry))
            {
                entry = new RarityEntry();
                _spawnMaps[cubeType] = entry;
            }
            entry.Rarity = rarity.Value.rarity;
        }
        _isCubeDataReceived = true;
    }
}
