using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponAimNode : NodeWithID
    {
        public ITransformComponent transformComponent;
        public IAimSpeedComponent aimSpeedComponent;
        public IWeaponHealthStatusComponent healthStatusComponent;
        public IMoveLimitsComponent moveLimitsComponent;
        public IVisibilityComponent visibilityComponent;
        public IWeaponActiveComponent weaponActiveComponent;
        public IAimingVariablesComponent weaponAimingComponent;
        public IWeaponMountingModeComponent weaponMountingModeComponent;
        public IProjectileRangeComponent weaponRangeComponent;
        public IWeaponRaycastComponent weaponRaycastComponent;
        public IWeaponRotatationTransformsComponent weaponRotationTransformsComponent;
    }
}
