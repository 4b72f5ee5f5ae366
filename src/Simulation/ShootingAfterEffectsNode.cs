using Svelto.ES;

namespace Simulation
{
    public sealed class ShootingAfterEffectsNode : NodeWithID
    {
        public ITransformComponent transformComponent;
        public IWeaponOwnerComponent weaponOwner;
        public IPlayAfterEffectsComponent afterEffectsComponent;
        public ICameraShakeComponent camShakeComponent;
        public ICubePositionComponent cubePositionComponent;
        public IWeaponFiringAudioComponent firingAudioComponent;
        public IWeaponMuzzleFlash muzzleFlashComponent;
        public IRecoilForceComponent recoilForceComponent;
        public IRigidBodyComponent rigidBodyComponent;
        public IWeaponRotatationTransformsComponent weaponRotationTransforms;
        public IZoomComponent zoomedComponent;
    }
}
