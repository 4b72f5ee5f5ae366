using Svelto.ES;

namespace Simulation
{
    public sealed class NanoCrosshairUpdaterNode : NodeWithID
    {
        public IAimingVariablesComponent aimingComponent;
        public INanoCanHealComponent canHealComponent;
        public IWeaponMuzzleFlash muzzleComponent;
        public IProjectileRangeComponent rangeComponent;
    }
}
