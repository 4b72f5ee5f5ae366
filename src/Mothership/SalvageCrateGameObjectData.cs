using UnityEngine;

namespace Mothership
{
    internal sealed class SalvageCrateGameObjectData
    {
        public const int SlotCount = 8;

        private readonly GameObject[] _gameObjects = new GameObject[SlotCount];

        public GameObject GetGameObject(int slot)
        {
            return _gameObjects[slot];
        }

        public void SetGameObject(int slot, GameObject gameObject)
        {
            _gameObjects[slot] = gameObject;
        }

        public void ClearGameObjects()
        {
            for (int i = 0; i < SlotCount; i++)
            {
                _gameObjects[i] = null;
            }
        }
    }
}
