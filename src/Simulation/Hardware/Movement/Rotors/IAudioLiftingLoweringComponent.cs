/*
 * Holds two settable flags, lifting and lowering, for rotor audio state.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IAudioLiftingLoweringComponent
    {
        bool lifting { get; set; }
        bool lowering { get; set; }
    }
}
