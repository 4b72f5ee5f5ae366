/*
 * Exposes one read-only float zoomed field of view for a weapon.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponZoomedFieldOfViewComponent
    {
        float zoomedFoV { get; }
    }
}
