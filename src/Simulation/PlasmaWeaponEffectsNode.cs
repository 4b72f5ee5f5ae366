using Svelto.ES;

namespace Simulation
{
    public sealed class PlasmaWeaponEffectsNode : NodeWithID
    {
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IHitSomethingComponent hitSomethingComponent;
        public IProjectileEffectImpactSuccessfulComponent impactSuccessful;
        public IProjectileEffectImpactShieldComponent impactShield;
        public IProjectileEffectImpactSelfComponent impactSelf;
        public IProjectileEffectImpactSecondaryComponent impactSecondary;
        public IProjectileEffectImpactFusionShieldComponent impactFusionShield;
        public IProjectileEffectImpactProtoniumComponent impactProtonium;
    }
}
