/*
 * Supplies read-only turn acceleration and maximum turn rate, plus the turnTangental acceleration
 * and maximum speed.
 */
namespace Simulation.Hardware.Movement.Rotors
{
    public interface ITurningComponent
    {
        float turnAcceleration { get; }
        float turnMaxRate { get; }
        float turnTangentalAcceleration { get; }
        float turnTangentalMaxSpeed { get; }
    }
}
