/*
 * Exposes one read-only float giving the maximum carry mass for rotors.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IMaxCarryMassComponent
    {
        float maxCarryMass { get; }
    }
}
