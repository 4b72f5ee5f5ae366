/*
 * Node with an ID that holds an owner entity's ownership, transform, item descriptor, weapon owner
 * and volume control components.
 */
using UnityEngine;

internal sealed class WeaponOwnerNode2 : Svelto.ES.NodeWithID
{
    public TeleportModuleItem ownership;
    public ITransformProvider placement;
    public Simulation.IItemDescriptorComponent itemDescriptor;
    public Simulation.IWeaponOwnerComponent weaponOwner;
    public IVolumeControl2 ability;
    public WeaponOwnerNode2() : base()
    {
    }
}
