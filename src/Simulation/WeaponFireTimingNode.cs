/*
 * Collects what deciding when a weapon may fire needs: timing, cooldown and fire cost, plus health
 * status, descriptor and owner, under one entity ID.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponFireTimingNode : NodeWithID
    {
        public IFireTimingComponent fireTiming;
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponOwnerComponent weaponOwner;
        public IWeaponFireCostComponent weaponFireCostComponent;
        public IWeaponHealthStatusComponent healthStatusComponent;
        public IWeaponCooldownComponent weaponCooldownComponent;
    }
}
