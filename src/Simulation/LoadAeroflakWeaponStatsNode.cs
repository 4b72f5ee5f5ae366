using Svelto.ES;

namespace Simulation
{
    public sealed class LoadAeroflakWeaponStatsNode : LoadWeaponStatsNode
    {
        public IWeaponAccuracyStatsComponent accuracyStats;
        public IProjectileSpeedStatsComponent projectileSpeedStats;
        public IProjectileRangeComponent projectileRangeStats;
        public IProjectileDamageStatsComponent projectileDamageStats;
        public IAeroflakProjectileStatsComponent aeroflakProjectileStats;
    }
}
