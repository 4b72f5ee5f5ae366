/*
 * Exposes a read-only integer audio level for a single rotor.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IRotorAudioLevelComponent
    {
        int audioLevel { get; }
    }
}
