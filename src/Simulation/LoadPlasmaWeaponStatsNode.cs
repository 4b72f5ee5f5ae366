using Svelto.ES;

namespace Simulation
{
    public sealed class LoadPlasmaWeaponStatsNode : LoadWeaponStatsNode
    {
        public IWeaponAccuracyStatsComponent accuracyStats;
        public IProjectileSpeedStatsComponent projectileSpeedStats;
        public IProjectileRangeComponent projectileRangeStats;
        public IProjectileDamageStatsComponent projectileDamageStats;
        public IPlasmaProjectileStatsComponent plasmaProjectileStats;
    }
}
