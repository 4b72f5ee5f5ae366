/*
 * Exposes one read-only float ceiling height modifier for rotors.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface ICeilingHeightModifierComponent
    {
        float ceilingHeightModifier { get; }
    }
}
