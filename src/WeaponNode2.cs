internal sealed class WeaponNode2 : Svelto.ES.NodeWithID
{
    public Simulation.IWeaponFireCostComponent xid;
    public Simulation.IWeaponCooldownComponent xie;
    public Simulation.IItemDescriptorComponent xif;
    public Simulation.IModuleRangeComponent xig;
}
