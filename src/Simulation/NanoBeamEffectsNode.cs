/*
 * Collects in one node every component the beam's effects read for an entity. These run from owner
 * and descriptor data through aiming, range and raycasting to the three impact effects, graphics,
 * audio, cooldown, beam timing and health status. Each public field takes the implementor of its
 * interface, so systems working with this node can reach all of them through a single entity id.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class NanoBeamEffectsNode : NodeWithID
    {
        public IShootingComponent shootingComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IItemDescriptorComponent itemDescriptorComponent;
        public ICubePositionComponent cubePositionComponent;
        public IWeaponMuzzleFlash muzzleFlashComponent;
        public IWeaponRotatationTransformsComponent weaponRotationTransformsComponent;
        public INanoGfxComtrollerComponent nanoGfxControllerComponent;
        public INanoBeamAudioComponent nanoBeamAudioComponent;
        public IProjectileRangeComponent projectileRangeComponent;
        public INanoBeamPrefabComponent beamPrefabComponent;
        public IWeaponRaycastComponent raycastComponent;
        public IProjectileEffectImpactSuccessfulComponent impactSuccessfulEffect;
        public IProjectileEffectImpactSelfComponent impactSelfEffect;
        public IProjectileEffectImpactEnvironmentComponent impactEnvironmentEffect;
        public IHitSomethingComponent hitSomethingComponent;
        public IWeaponCooldownComponent weaponCooldownComponent;
        public INanoBeamTimeComponent beamTimeComponent;
        public IWeaponHealthStatusComponent healthStatusComponent;
    }
}
