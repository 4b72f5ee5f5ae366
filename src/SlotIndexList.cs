using System.Collections.Generic;

internal sealed class SlotIndexList
{
    private readonly List<int> _keys;

    public SlotIndexList(int[] keys)
    {
        _keys = new List<int>(keys);
    }

    public bool Contains(ItemDescriptor itemDescriptor)
    {
        return _keys.Contains(ItemDescriptorKey.GenerateKey(itemDescriptor));
    }

    public void tvu(int key)
    {
        if (_keys.Contains(key) == false)
        {
            _keys.Add(key);
        }
    }

    public void tvv(int key)
    {
        _keys.Remove(key);
    }

    public void Clear()
    {
        _keys.Clear();
    }
}
