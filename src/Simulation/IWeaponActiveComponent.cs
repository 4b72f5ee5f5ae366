/*
 * Holds one settable active flag for a weapon.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponActiveComponent
    {
        bool active { get; set; }
    }
}
