/*
 * Holds two settable power floats, currentPower and power, plus a read-only powerChangeRate.
 */
namespace Simulation.Hardware.Movement.Rotors
{
    public interface IRotorPowerValueComponent
    {
        float currentPower { get; set; }
        float power { get; set; }
        float powerChangeRate { get; }
    }
}
