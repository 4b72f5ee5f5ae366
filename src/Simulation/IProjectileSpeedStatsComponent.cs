/*
 * Holds a settable float speed for a projectile.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileSpeedStatsComponent
    {
        float speed { get; set; }
    }
}
