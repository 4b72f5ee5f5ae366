/*
 * Supplies a read-only thrust force value for a thruster.
 */
namespace Simulation.Hardware.Movement.Thruster
{
    public interface IThrusterForceComponent
    {
        float force { get; }
    }
}
