/*
 * Bundles under one entity ID every component an accuracy system reads for a weapon: its stats and
 * modifiers, how it moves and aims, whether it is shooting, and who owns it.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponAccuracyNode : NodeWithID
    {
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponCategoryComponent itemCategory;
        public IWeaponAccuracyStatsComponent weaponAccuracyStats;
        public IWeaponAccuracyModifierComponent weaponAccuracyModifier;
        public IWeaponMovementComponent weaponMovement;
        public ITransformComponent transformComponent;
        public IAimingVariablesComponent aimingComponent;
        public IShootingComponent shootingComponent;
        public IWeaponOwnerComponent ownerComponent;
    }
}
