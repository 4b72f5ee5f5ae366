/*
 * Groups a weapon's owner, item descriptor, slot info and item source under one node id.
 */
using Simulation;
using Svelto.ES;

internal sealed class WeaponOwnerNode : NodeWithID
{
    public IWeaponOwnerComponent WeaponOwner;
    public IItemDescriptorComponent ItemDescriptor;
    public WeaponSlotInfo WeaponSlot;
    public INodeOwner ItemSource;
}
