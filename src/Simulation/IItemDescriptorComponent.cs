/*
 * Exposes one read-only ItemDescriptor for an item.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IItemDescriptorComponent
    {
        ItemDescriptor itemDescriptor { get; }
    }
}
