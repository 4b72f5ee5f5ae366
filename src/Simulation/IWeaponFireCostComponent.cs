/*
 * Holds a settable float fire cost for a weapon.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponFireCostComponent
    {
        float weaponFireCost { get; set; }
    }
}
