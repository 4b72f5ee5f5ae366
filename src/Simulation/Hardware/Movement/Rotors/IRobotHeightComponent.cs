/*
 * Holds one settable float, robotHeight, for a rotor machine.
 */
namespace Simulation.Hardware.Movement.Rotors
{
    public interface IRobotHeightComponent
    {
        float robotHeight { get; set; }
    }
}
