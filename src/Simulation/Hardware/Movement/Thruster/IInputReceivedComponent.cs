/*
 * Carries a settable flag recording whether thruster input was received.
 */
namespace Simulation.Hardware.Movement.Thruster
{
    public interface IInputReceivedComponent
    {
        bool received { get; set; }
    }
}
