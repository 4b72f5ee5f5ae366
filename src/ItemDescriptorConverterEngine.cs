using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.ServiceLayer;
using Svelto.Ticker;

internal sealed class ItemDescriptorConverterEngine : IEngine, ITickable
{
    private readonly List<IItemDescriptorComponent> _pending = new List<IItemDescriptorComponent>();
    private readonly Dictionary<int, ItemDescriptor> _descriptorsByKey = new Dictionary<int, ItemDescriptor>();

    public ItemDescriptorConverterEngine(IServiceRequestFactory requestFactory)
    {
    }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(IItemDescriptorComponent) };
    }

    public void Add(IComponent component)
    {
        IItemDescriptorComponent descriptorComponent = component as IItemDescriptorComponent;
        if (descriptorComponent != null)
        {
            _pending.Add(descriptorComponent);
        }
    }

    public void Remove(IComponent component)
    {
        _pending.Remove(component as IItemDescriptorComponent);
    }

    public void Tick(float deltaSec)
    {
        for (int i = 0; i < _pending.Count; i++)
        {
            ItemDescriptor descriptor = _pending[i].itemDescriptor;
            if (descriptor != null)
            {
                _descriptorsByKey[descriptor.GenerateKey()] = descriptor;
            }
        }
        _pending.Clear();
    }

    public bool TryGetDescriptor(int key, out ItemDescriptor descriptor)
    {
        return _descriptorsByKey.TryGetValue(key, out descriptor);
    }
}
