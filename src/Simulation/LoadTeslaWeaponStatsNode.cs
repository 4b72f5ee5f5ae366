using Svelto.ES;

namespace Simulation
{
    public sealed class LoadTeslaWeaponStatsNode : LoadWeaponStatsNode
    {
        public IProjectileDamageStatsComponent projectileDamageStats;
        public ITeslaDamageStats teslaDamageStats;
    }
}
