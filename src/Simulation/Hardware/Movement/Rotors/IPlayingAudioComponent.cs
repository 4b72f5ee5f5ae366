/*
 * Holds a settable string naming the audio a rotor is playing.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IPlayingAudioComponent
    {
        string playingAudio { get; set; }
    }
}
