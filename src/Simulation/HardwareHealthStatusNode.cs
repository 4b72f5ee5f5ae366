/*
 * Groups a weapon's health status, owner and item descriptor components under one ID; both weapon
 * descriptors in this document build it.
 */
using UnityEngine;
using Svelto.ES;
using Simulation.Hardware.Weapons;

namespace Simulation
{
    public sealed class HardwareHealthStatusNode : NodeWithID
    {
        public IWeaponHealthStatusComponent healthStatusComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IItemDescriptorComponent itemDescriptorComponent;
    }
}
