/*
 * Exposes the maximum velocity a rotor reports, as a read-only float.
 */
namespace Simulation.Hardware.Movement.Rotors
{
    public interface IRotorMaxVelocityComponent
    {
        float maxVelocity { get; }
    }
}
