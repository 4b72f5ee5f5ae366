internal sealed class WeaponNode2 : Svelto.ES.NodeWithID
{
    public Simulation.IWeaponFireCostComponent fireCostStatsComponent;
    public Simulation.IWeaponCooldownComponent cooldownStatsComponent;
    public Simulation.IItemDescriptorComponent statsDescriptorComponent;
    public Simulation.IModuleRangeComponent moduleRangeComponent;
}
