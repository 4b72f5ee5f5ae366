/*
 * Exposes two read-only rotor leveling settings: an acceleration and a maximum rate.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface ILevelingComponent
    {
        float levelAcceleration { get; }
        float levelMaxRate { get; }
    }
}
