/*
 * Supplies read-only total ramp-up and total fade durations for a thruster.
 */
namespace Simulation.Hardware.Movement.Thruster
{
    public interface IRampAndFadeTimeComponent
    {
        float totalRampUpTime { get; }
        float totalFadeTime { get; }
    }
}
