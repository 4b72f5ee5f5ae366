using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class ConnectedGroupFinder
{
    private readonly ICubeList _cubeList;
    private readonly FasterList<InventoryItem> _separatedItems = new FasterList<InventoryItem>();
    private readonly FasterList<InventoryItem> _component = new FasterList<InventoryItem>();
    private readonly HashSet<CubeGroup> _seen = new HashSet<CubeGroup>();
    private readonly Queue<CubeGroup> _pending = new Queue<CubeGroup>();

    public ConnectedGroupFinder(ICubeList cubeList)
    {
        _cubeList = cubeList;
    }

    public FasterList<InventoryItem> FindGroups(FasterList<InventoryItem> removedItems, FasterList<uint> groupRanges, ref bool ignoreCpu)
    {
        _separatedItems.Clear();
        _seen.Clear();
        for (int i = 0; i < removedItems.Count; i++)
        {
            _seen.Add(removedItems[i].GetGroup());
        }
        bool mainBodyFound = false;
        for (int i = 0; i < removedItems.Count; i++)
        {
            FasterList<CubeGroup> neighbours = removedItems[i].GetGroup().GetNeighbours();
            for (int j = 0; j < neighbours.Count; j++)
            {
                CubeGroup start = neighbours[j];
                if (_seen.Contains(start) || start.GetInventoryItem() == null || start.GetInventoryItem().IsDestroyed())
                {
                    continue;
                }
                bool holdsPrimary = CollectComponent(start);
                if (holdsPrimary)
                {
                    mainBodyFound = true;
                    continue;
                }
                uint cpu = 0;
                uint first = (uint)_separatedItems.Count;
                for (int k = 0; k < _component.Count; k++)
                {
                    InventoryItem item = _component[k];
                    item.GetGroup().isMarked = true;
                    cpu += _cubeList.GetCubeCPURating(item.GetCubeData().cubeType);
                    _separatedItems.Add(item);
                }
                groupRanges.Add(first);
                groupRanges.Add((uint)_component.Count);
                groupRanges.Add(cpu);
            }
        }
        ignoreCpu = !mainBodyFound;
        return _separatedItems;
    }

    private bool CollectComponent(CubeGroup start)
    {
        bool holdsPrimary = false;
        _component.Clear();
        _seen.Add(start);
        _pending.Enqueue(start);
        while (_pending.Count > 0)
        {
            CubeGroup current = _pending.Dequeue();
            InventoryItem item = current.GetInventoryItem();
            _component.Add(item);
            if (item.isPrimaryConstructionBlock)
            {
                holdsPrimary = true;
            }
            FasterList<CubeGroup> neighbours = current.GetNeighbours();
            for (int i = 0; i < neighbours.Count; i++)
            {
                CubeGroup next = neighbours[i];
                if (!_seen.Contains(next) && next.GetInventoryItem() != null && !next.GetInventoryItem().IsDestroyed())
                {
                    _seen.Add(next);
                    _pending.Enqueue(next);
                }
            }
        }
        return holdsPrimary;
    }
}
