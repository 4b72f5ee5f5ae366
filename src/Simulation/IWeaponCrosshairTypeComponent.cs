/*
 * Exposes the read-only CrosshairType that a weapon uses.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponCrosshairTypeComponent
    {
        CrosshairType crosshairType { get; }
    }
}
