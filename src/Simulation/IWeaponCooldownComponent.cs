/*
 * Holds a settable float cooldown for a weapon.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponCooldownComponent
    {
        float weaponCooldown { get; set; }
    }
}
