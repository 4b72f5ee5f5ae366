/*
 * Exposes one read-only float scale for the rotor force point.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IForcePointScaleComponent
    {
        float forcePointScale { get; }
    }
}
