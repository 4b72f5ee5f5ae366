/*
 * Node with an ID that holds references to a weapon entity's components, from owner, state and
 * slot through fire cost, cooldown and health status to its status and ammo components.
 */
using UnityEngine;

internal sealed class WeaponNode : Svelto.ES.NodeWithID
{
    public Simulation.IWeaponOwnerComponent weaponOwner;
    public ItemSource weaponState;
    public WeaponComponent weaponData;
    public WeaponSlotInfo weaponSlot;
    public Simulation.IWeaponFireCostComponent fireCost;
    public Simulation.IItemDescriptorComponent itemDescriptor;
    public Simulation.IWeaponCooldownComponent cooldown;
    public Simulation.IWeaponHealthStatusComponent healthStatus;
    public IWeaponStatusComponent weaponConfig;
    public IWeaponAmmoComponent weaponEffect;

    public WeaponNode()
        : base()
    {
    }
}
