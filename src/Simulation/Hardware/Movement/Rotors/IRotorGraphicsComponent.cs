/*
 * Exposes one read-only RotorGraphics object for a rotor.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IRotorGraphicsComponent
    {
        RotorGraphics rotorGraphics { get; }
    }
}
