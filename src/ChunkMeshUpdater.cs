using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class ChunkMeshUpdater : MonoBehaviour
{
    private readonly Dictionary<Byte3, float> _damageLevels = new Dictionary<Byte3, float>();
    private readonly HashSet<Byte3> _destroyedCells = new HashSet<Byte3>();

    public void UpdateDamageTexture(FasterList<InventoryItem> damaged, FasterList<InventoryItem> pending)
    {
        WriteDamage(damaged);
        WriteDamage(pending);
    }

    public void UpdateDestroyTexture(FasterList<InventoryItem> destroyed, FasterList<InventoryItem> pending)
    {
        for (int i = 0; i < destroyed.Count; i++)
        {
            MarkDestroyed(destroyed[i]);
        }
        for (int i = 0; i < pending.Count; i++)
        {
            if (pending[i].IsDestroyed())
            {
                MarkDestroyed(pending[i]);
            }
        }
    }

    private void WriteDamage(FasterList<InventoryItem> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            InventoryItem item = items[i];
            float level = item.maxHealth > 0 ? 1f - Mathf.Clamp01((float)item.health / item.maxHealth) : 1f;
            _damageLevels[item.cubeGridPosition] = level;
            if (!item.IsDestroyed())
            {
                _destroyedCells.Remove(item.cubeGridPosition);
            }
        }
    }

    private void MarkDestroyed(InventoryItem item)
    {
        _destroyedCells.Add(item.cubeGridPosition);
        _damageLevels[item.cubeGridPosition] = 1f;
    }
}
