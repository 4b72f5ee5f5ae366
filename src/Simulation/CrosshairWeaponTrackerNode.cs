using Svelto.ES;

namespace Simulation
{
    public sealed class CrosshairWeaponTrackerNode : NodeWithID
    {
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponAccuracyModifierComponent accuracyModifierComponent;
    }
}
