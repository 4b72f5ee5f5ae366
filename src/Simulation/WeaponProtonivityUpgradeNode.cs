/*
 * Pairs a weapon's owner with its projectile damage stats for the Protonivity upgrade.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponProtonivityUpgradeNode : NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IProjectileDamageStatsComponent damageStats;
    }
}
