/*
 * Gives thruster sound names for play, loop and stop as getter-only string arrays.
 */
namespace Simulation.Hardware.Movement.Thruster
{
    public interface IThrusterAudioNamesComponent
    {
        string[] playSound { get; }
        string[] loopSound { get; }
        string[] stopSound { get; }
    }
}
