/*
 * Holds a settable integer id for a weapon.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponIdComponent
    {
        int weaponId { get; set; }
    }
}
