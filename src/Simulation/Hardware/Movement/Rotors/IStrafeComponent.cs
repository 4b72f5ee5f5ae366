/*
 * Supplies read-only strafe acceleration and maximum strafe speed values for a rotor.
 */
namespace Simulation.Hardware.Movement.Rotors
{
    public interface IStrafeComponent
    {
        float strafeAcceleration { get; }
        float strafeMaxSpeed { get; }
    }
}
