/*
 * Holds a projectile's settable start time and maximum time floats.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileTimeComponent
    {
        float maxTime { get; set; }
        float startTime { get; set; }
    }
}
