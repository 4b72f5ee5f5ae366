/*
 * Pairs a weapon's owner with its projectile damage stats under one entity ID.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponDamageBuffNode : NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IProjectileDamageStatsComponent damageStats;
    }
}
