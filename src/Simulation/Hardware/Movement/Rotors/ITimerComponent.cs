/*
 * Holds one settable float timer value for rotor movement code.
 */
namespace Simulation.Hardware.Movement.Rotors
{
    public interface ITimerComponent
    {
        float timer { get; set; }
    }
}
