/*
 * Holds two settable floats, a mass and a modified mass.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IMassComponent
    {
        float mass { get; set; }
        float modifiedMass { get; set; }
    }
}
