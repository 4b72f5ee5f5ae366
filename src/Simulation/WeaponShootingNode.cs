using Svelto.ES;

namespace Simulation
{
    public class WeaponShootingNode : NodeWithID
    {
        public ITransformComponent transformComponent;
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponCategoryComponent itemCategory;
        public IWeaponOwnerComponent weaponOwner;
        public ICubePositionComponent cubePositionComponent;
        public IShootingComponent shootingComponent;
        public IAimingVariablesComponent aimingComponent;
        public IWeaponMuzzleFlash muzzleFlashComponent;
        public IWeaponRotatationTransformsComponent weaponRotationTransforms;
        public IWeaponProjectilePrefabComponent projectilePrefabComponent;
        public IProjectileCreationComponent projectileCreationComponent;
        public IWeaponFireCostComponent weaponFireCostComponent;
        public IWeaponNoFireAudioComponent noFireAudioComponent;
        public IPlayAfterEffectsComponent afterEffectsComponent;
        public IHitSomethingComponent hitSomethingComponent;
    }
}
