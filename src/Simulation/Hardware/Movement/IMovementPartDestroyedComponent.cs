/*
 * Exposes a read-only destroyed flag and a movementPartDestroyed Dispatcher, typed on this
 * component with an int payload.
 */
using Svelto.ES.Legacy;
using Simulation;

namespace Simulation.Hardware.Movement
{
    public interface IMovementPartDestroyedComponent
    {
        bool destroyed { get; }
        Dispatcher<IMovementPartDestroyedComponent, int> movementPartDestroyed { get; }
    }
}
