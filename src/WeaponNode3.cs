internal sealed class WeaponNode3 : Svelto.ES.NodeWithID
{
    public Simulation.IWeaponOwnerComponent zzl;
    public Simulation.IItemDescriptorComponent zzm;
    public ItemSource zzn;
    public Simulation.IWeaponHealthStatusComponent zzo;
    public Simulation.IWeaponFireCostComponent zzp;
    public Simulation.IWeaponCooldownComponent zzq;
    public WeaponSlotInfo zzr;
    public MachineState zzt;
}
