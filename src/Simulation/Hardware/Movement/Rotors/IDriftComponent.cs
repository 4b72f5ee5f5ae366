/*
 * Exposes three read-only rotor drift settings: acceleration, maximum drive speed and maximum
 * drift speed angle.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IDriftComponent
    {
        float driftAcceleration { get; }
        float driveMaxSpeed { get; }
        float driftMaxSpeedAngle { get; }
    }
}
