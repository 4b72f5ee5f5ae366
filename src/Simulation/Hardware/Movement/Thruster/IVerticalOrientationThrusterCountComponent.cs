/*
 * Holds settable counts of up thrusters and down thrusters.
 */
namespace Simulation.Hardware.Movement.Thruster
{
    public interface IVerticalOrientationThrusterCountComponent
    {
        int numUpThrusters { get; set; }
        int numDownThrusters { get; set; }
    }
}
