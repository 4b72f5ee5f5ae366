/*
 * Tracks status nodes grouped by item descriptor and keyed by integer id within each group. Every
 * add or remove returns the group's resulting size, so callers can tell when a group gains its
 * first node or loses its last.
 */
using System.Collections.Generic;
using Simulation;

sealed class HardwareHealthRegistry
{
    Dictionary<ItemDescriptor, Dictionary<int, HardwareHealthStatusNode>> _poppedUpParts = new Dictionary<ItemDescriptor, Dictionary<int, HardwareHealthStatusNode>>();

    public int AddNode(ItemDescriptor itemDescriptor, int id, HardwareHealthStatusNode node)
    {
        if (_poppedUpParts.ContainsKey(itemDescriptor))
        {
            // A duplicate id keeps the first node stored and returns the unchanged count.
            if (_poppedUpParts[itemDescriptor].ContainsKey(id) == false)
                _poppedUpParts[itemDescriptor].Add(id, node);
        }
        else
        {
            Dictionary<int, HardwareHealthStatusNode> newDict = new Dictionary<int, HardwareHealthStatusNode>();
            newDict.Add(id, node);
            _poppedUpParts.Add(itemDescriptor, newDict);
        }

        return _poppedUpParts[itemDescriptor].Count;
    }

    public int RemoveNode(ItemDescriptor itemDescriptor, int id)
    {
        if (_poppedUpParts.ContainsKey(itemDescriptor) && _poppedUpParts[itemDescriptor].ContainsKey(id))
            _poppedUpParts[itemDescriptor].Remove(id);

        // An unknown descriptor yields 0; a group emptied by removals stays in the outer map and
        // also reports 0.
        return _poppedUpParts.ContainsKey(itemDescriptor) ? _poppedUpParts[itemDescriptor].Count : 0;
    }
}
