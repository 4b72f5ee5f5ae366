using Svelto.ES;

namespace Simulation
{
    public sealed class LaserWeaponEffectsNode : NodeWithID
    {
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IHitSomethingComponent hitSomethingComponent;
        public IProjectileEffectImpactSuccessfulComponent impactSuccessful;
        public IProjectileEffectImpactShieldComponent impactShield;
        public IProjectileEffectImpactSelfComponent impactSelf;
        public IProjectileEffectImpactEnvironmentComponent impactEnvironment;
        public IProjectileEffectImpactFusionShieldComponent impactFusionShield;
        public IProjectileEffectImpactProtoniumComponent impactProtonium;
    }
}
