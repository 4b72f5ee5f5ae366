using UnityEngine;

internal sealed class WeaponOwnerNode2 : Svelto.ES.NodeWithID
{
    public TeleportModuleItem ownership;
    public avz placement;
    public Simulation.IItemDescriptorComponent itemDescriptor;
    public Simulation.IWeaponOwnerComponent weaponOwner;
    public abm ability;
    public WeaponOwnerNode2() : base()
    {
    }
}
