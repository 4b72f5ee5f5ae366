/*
 * Supplies a read-only maximum velocity value for a thruster.
 */
namespace Simulation.Hardware.Movement.Thruster
{
    public interface IThrusterVelocityComponent
    {
        float maxVelocity { get; }
    }
}
