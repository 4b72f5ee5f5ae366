/*
 * Holds a settable integer audio level at machine scope, unlike the read-only per-rotor
 * IRotorAudioLevelComponent.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IMachineRotorAudioLevelComponent
    {
        int audioLevel { get; set; }
    }
}
