/*
 * Exposes thruster audio state as getter-only arrays, so the array references are fixed while
 * their elements stay writable.
 */
namespace Simulation.Hardware.Movement.Thruster
{
    public interface IThrusterAudioStateComponent
    {
        bool[] lastJetState { get; }
        bool[] isJetLevelPlaying { get; }
        float[] playStopTimePerLevel { get; }
        float[] lastRamp { get; }
    }
}
