/*
 * Puts a weapon's damage stats, owner and category under one entity ID for overclock handling.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponOverclockNode : NodeWithID
    {
        public IProjectileDamageStatsComponent damageComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponCategoryComponent categoryComponent;
    }
}
