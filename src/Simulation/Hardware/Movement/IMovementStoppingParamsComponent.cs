/*
 * Exposes two read-only float damping scales, one for stopping and one for slowing.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement
{
    public interface IMovementStoppingParamsComponent
    {
        float stoppingDampingScale { get; }
        float slowingDampingScale { get; }
    }
}
