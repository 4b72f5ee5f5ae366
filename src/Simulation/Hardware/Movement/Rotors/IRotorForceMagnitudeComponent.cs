/*
 * Exposes one read-only float force magnitude for a rotor.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IRotorForceMagnitudeComponent
    {
        float forceMagnitude { get; }
    }
}
