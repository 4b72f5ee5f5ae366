/*
 * Holds a settable float maximum range for a projectile.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileRangeComponent
    {
        float maxRange { get; set; }
    }
}
