/*
 * Exposes the read-only ItemCategory of a weapon.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponCategoryComponent
    {
        ItemCategory itemCategory { get; }
    }
}
