/*
 * Carries a settable flag recording whether turning thruster input was received.
 */
namespace Simulation.Hardware.Movement.Thruster
{
    public interface ITurningThrusterInputComponent
    {
        bool received { get; set; }
    }
}
