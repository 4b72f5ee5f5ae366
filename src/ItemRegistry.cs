using System.Collections.Generic;

internal sealed class ItemRegistry
{
    private readonly Dictionary<int, ItemDescriptor> _items = new Dictionary<int, ItemDescriptor>();

    public void Register(int itemId, ItemDescriptor descriptor)
    {
        _items[itemId] = descriptor;
    }

    public void Unregister(int itemId)
    {
        _items.Remove(itemId);
    }

    public bool TryGetDescriptor(int itemId, out ItemDescriptor descriptor)
    {
        return _items.TryGetValue(itemId, out descriptor);
    }

    public int Count
    {
        get { return _items.Count; }
    }
}
