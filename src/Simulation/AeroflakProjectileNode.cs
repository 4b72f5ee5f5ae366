using Svelto.ES;

namespace Simulation
{
    public sealed class AeroflakProjectileNode : NodeWithID
    {
        public ITransformComponent transformComponent;
        public IItemDescriptorComponent itemDescriptorComponent;
        public IProjectileOwnerComponent projectileOwnerComponent;
        public IProjectileMovementStatsComponent projectileMovementStats;
        public IProjectileTimeComponent projectileTimeComponent;
        public IProjectileRangeComponent projectileRangeComponent;
        public IProjectileDamageStatsComponent projectileDamageStats;
        public IProjectileAliveComponent projectileAliveComponent;
        public IAeroflakProjectileStatsComponent aeroflakProjectileStats;
        public IHitSomethingComponent hitSomethingComponent;
    }
}
