/*
 * Registers prefabs under names, optionally with a parent, and builds GameObjects either by
 * registered name or directly from a prefab.
 */
using UnityEngine;

namespace Svelto.Factories
{
    public interface IGameObjectFactory
    {
        void RegisterPrefab(GameObject prefab, string prefabName, GameObject parent = null);
        GameObject Build(string prefabName);
        GameObject Build(GameObject prefab);
    }
}
