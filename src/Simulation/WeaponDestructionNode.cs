/*
 * Groups a weapon's owner, health status and item descriptor under one entity ID for handling its
 * destruction.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponDestructionNode : NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponHealthStatusComponent HealthStatusComponent;
        public IItemDescriptorComponent itemDescriptorComponent;
    }
}
