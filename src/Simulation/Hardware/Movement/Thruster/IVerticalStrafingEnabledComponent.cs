/*
 * Reports, read-only, whether vertical strafing is enabled.
 */
namespace Simulation.Hardware.Movement.Thruster
{
    public interface IVerticalStrafingEnabledComponent
    {
        bool verticalStrafingEnabled { get; }
    }
}
