using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class DamageNumbers
{
    private readonly List<InventoryItem> _pending = new List<InventoryItem>();
    private int _batchCount;

    public void RebatchCubes(FasterList<InventoryItem> cubes)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            if (!_pending.Contains(cubes[i]))
            {
                _pending.Add(cubes[i]);
            }
        }
    }

    public int GetPendingCount()
    {
        return _pending.Count;
    }

    public int GetBatchCount()
    {
        return _batchCount;
    }

    public void abwg()
    {
        _pending.Clear();
        _batchCount++;
    }
}
