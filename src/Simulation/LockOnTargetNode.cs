using Svelto.ES;

namespace Simulation
{
    public sealed class LockOnTargetNode : NodeWithID
    {
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponOwnerComponent owner;
        public IProjectileRangeComponent range;
        public ILockOnTargetingParametersComponent lockOn;
    }
}
