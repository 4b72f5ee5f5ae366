using Svelto.ES;

namespace Simulation
{
    public sealed class LoadLaserWeaponStatsNode : LoadWeaponStatsNode
    {
        public IWeaponAccuracyStatsComponent accuracyStats;
        public IProjectileSpeedStatsComponent projectileSpeedStats;
        public IProjectileRangeComponent projectileRangeStats;
        public IProjectileDamageStatsComponent projectileDamageStats;
    }
}
