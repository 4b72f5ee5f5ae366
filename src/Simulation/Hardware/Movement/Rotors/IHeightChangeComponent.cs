/*
 * Exposes two read-only rotor height-change settings: a maximum change speed and an acceleration.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IHeightChangeComponent
    {
        float heightMaxChangeSpeed { get; }
        float heightAcceleration { get; }
    }
}
