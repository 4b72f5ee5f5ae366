/*
 * Exposes a read-only objectDisabled Dispatcher typed by this interface and an int.
 */
namespace Simulation.Hardware.Movement.Thruster
{
    public interface IObjectDisabledComponent
    {
        Dispatcher<IObjectDisabledComponent, int> objectDisabled { get; }
    }
}
