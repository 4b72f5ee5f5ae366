internal sealed class WeaponNode3 : Svelto.ES.NodeWithID
{
    public Simulation.IWeaponOwnerComponent weaponOwnershipComponent;
    public Simulation.IItemDescriptorComponent weaponDescriptorComponent;
    public ItemSource itemSourceComponent;
    public Simulation.IWeaponHealthStatusComponent weaponHealthComponent;
    public Simulation.IWeaponFireCostComponent fireCostComponent;
    public Simulation.IWeaponCooldownComponent cooldownComponent;
    public WeaponSlotInfo weaponSlotInfoComponent;
    public MachineState machineStateComponent;
}
