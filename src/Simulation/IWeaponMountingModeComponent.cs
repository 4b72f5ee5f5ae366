/*
 * Exposes the read-only MountMode of a weapon, either vertical or horizontal.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponMountingModeComponent
    {
        MountMode mountingMode { get; }
    }
}
