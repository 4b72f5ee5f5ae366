using Svelto.ES;

namespace Simulation
{
    public class ProjectileNode : NodeWithID
    {
        public ITransformComponent transformComponent;
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponIdComponent weaponIdComponent;
        public IProjectileOwnerComponent projectileOwnerComponent;
        public IProjectileMovementStatsComponent projectileMovementStats;
        public IProjectileTimeComponent projectileTimeComponent;
        public IProjectileRangeComponent projectileRangeComponent;
        public IProjectileDamageStatsComponent projectileDamageStats;
        public IProjectileAliveComponent projectileAliveComponent;
        public IProjectileStateComponent projectileStateComponent;
        public IPredictedProjectilePositionComponent predictedProjectilePosition;
        public IWeaponDamageComponent weaponDamageComponent;
        public IHitSomethingComponent hitSomethingComponent;
    }
}
