using Svelto.ES;

namespace Simulation
{
    public sealed class LoadRocketLauncherStatsNode : LoadWeaponStatsNode
    {
        public IWeaponAccuracyStatsComponent accuracyStats;
        public IProjectileSpeedStatsComponent projectileSpeedStats;
        public IProjectileRangeComponent projectileRangeStats;
        public IProjectileDamageStatsComponent projectileDamageStats;
        public IRocketLauncherProjectileStatsComponent rocketLauncherProjectileStats;
        public ILockOnTargetingParametersComponent lockOnComponent;
    }
}
