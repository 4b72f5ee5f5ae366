using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES.Legacy;

internal sealed class UpdateItemDescriptorEngine : IEngine
{
    private readonly Dictionary<ItemCategory, int> _itemCounts = new Dictionary<ItemCategory, int>();

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(IItemDescriptorComponent) };
    }

    public void Add(IComponent component)
    {
        ItemDescriptor descriptor = Descriptor(component);
        if (descriptor == null)
        {
            return;
        }
        int count;
        _itemCounts.TryGetValue(descriptor.itemCategory, out count);
        _itemCounts[descriptor.itemCategory] = count + 1;
    }

    public void Remove(IComponent component)
    {
        ItemDescriptor descriptor = Descriptor(component);
        int count;
        if (descriptor == null || !_itemCounts.TryGetValue(descriptor.itemCategory, out count))
        {
            return;
        }
        if (count <= 1)
        {
            _itemCounts.Remove(descriptor.itemCategory);
        }
        else
        {
            _itemCounts[descriptor.itemCategory] = count - 1;
        }
    }

    public int GetItemCount(ItemCategory category)
    {
        int count;
        _itemCounts.TryGetValue(category, out count);
        return count;
    }

    private static ItemDescriptor Descriptor(IComponent component)
    {
        IItemDescriptorComponent descriptorComponent = component as IItemDescriptorComponent;
        return descriptorComponent != null ? descriptorComponent.itemDescriptor : null;
    }
}
