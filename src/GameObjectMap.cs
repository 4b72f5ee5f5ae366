/*
 * Keeps a two-way mapping between integer ids and GameObjects, split by TargetType, with one
 * dictionary for each direction per type. Register and Unregister update both directions together
 * so the pair stays in step. Indexed lookups throw when the type or entry is missing, while the
 * Contains methods return false for an unknown type.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A utility service for storing and retrieving game objects per target type by their id,
/// with a reverse lookup from a game object to its id.
/// </summary>
sealed class GameObjectMap
{
    Dictionary<TargetType, Dictionary<int, GameObject>> hashToGameObject =
            new Dictionary<TargetType, Dictionary<int, GameObject>>(new TargetTypeComparer());
    Dictionary<TargetType, Dictionary<GameObject, int>> gameObjectToHash =
            new Dictionary<TargetType, Dictionary<GameObject, int>>(new TargetTypeComparer());

    public void Register(TargetType targetType, int hashId, GameObject unityGameObject)
    {
        // Both inner maps are created together, so a type that is present in one outer dictionary
        // is present in the other.
        if (hashToGameObject.ContainsKey(targetType) == false)
        {
            hashToGameObject[targetType] = new Dictionary<int, GameObject>();
            gameObjectToHash[targetType] = new Dictionary<GameObject, int>();
        }

        // Registering an existing id or object overwrites its entry rather than throwing.
        hashToGameObject[targetType][hashId] = unityGameObject;
        gameObjectToHash[targetType][unityGameObject] = hashId;
    }

    public void Unregister(TargetType targetType, int hashId)
    {
        // The object is read from the id before the id is removed. Both indexers throw
        // KeyNotFoundException if the type or the id was never registered.
        gameObjectToHash[targetType].Remove(hashToGameObject[targetType][hashId]);
        hashToGameObject[targetType].Remove(hashId);
    }

    public bool Contains(TargetType targetType, GameObject unityGameObject)
    {
        if (hashToGameObject.ContainsKey(targetType) == false) return false;
        // This searches the values, so it takes time linear in the number of ids for the type.
        // ContainsObject answers the same question with a key lookup on the reverse map.
        return hashToGameObject[targetType].ContainsValue(unityGameObject);
    }

    public bool Contains(TargetType targetType, int hashId)
    {
        if (gameObjectToHash.ContainsKey(targetType) == false) return false;
        // This is also a linear scan, over the values of the reverse map.
        return gameObjectToHash[targetType].ContainsValue(hashId);
    }

    public GameObject GetObject(TargetType targetType, int hashId)
    {
        return hashToGameObject[targetType][hashId];
    }

    public int GetId(TargetType targetType, GameObject unityGameObject)
    {
        return gameObjectToHash[targetType][unityGameObject];
    }

    public bool ContainsObject(TargetType targetType, GameObject unityGameObject)
    {
        if (gameObjectToHash.ContainsKey(targetType) == false) return false;
        return gameObjectToHash[targetType].ContainsKey(unityGameObject);
    }
}
