using Svelto.ES;

namespace Simulation
{
    public sealed class SmartWeaponFireNode : NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IShootingComponent shootingComponent;
        public IAimingVariablesComponent aimingVariablesComponent;
        public IMisfireComponent misfireComponent;
        public IWeaponMuzzleFlash muzzleFlashComponent;
        public IProjectileCreationComponent projectileCreationComponent;
        public IWeaponAccuracyModifierComponent weaponAccuracyComponent;
        public IWeaponRotatationTransformsComponent weaponRotationTransformsComponent;
    }
}
