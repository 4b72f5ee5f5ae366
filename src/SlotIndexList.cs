using System.Collections.Generic;
using Svelto.DataStructures;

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

    public void AddSlotKey(int key)
    {
        if (_keys.Contains(key) == false)
        {
            _keys.Add(key);
        }
    }

    public void RemoveSlotKey(int key)
    {
        _keys.Remove(key);
    }

    public void Clear()
    {
        _keys.Clear();
    }

    public FasterList<ItemCategory> GetItemCategories()
    {
        FasterList<ItemCategory> categories = new FasterList<ItemCategory>();
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < _keys.Count; i++)
        {
            int category;
            ItemDescriptorKey.GetItemCategoryFromKey(_keys[i], out category);
            if (seen.Add(category))
            {
                categories.Add((ItemCategory)category);
            }
        }
        return categories;
    }
}
