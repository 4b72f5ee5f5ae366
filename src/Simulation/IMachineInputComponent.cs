/*
 * Holds a machine's settable IMachineControl and its fire1 and fire2 values, plus a fire
 * Dispatcher and a zoom DispatcherOnChange, both with int payloads.
 */
using Svelto.ES.Legacy;
using Simulation;

namespace Simulation
{
    public interface IMachineInputComponent
    {
        IMachineControl machineInput { get; set; }
        float fire1 { get; set; }
        float fire2 { get; set; }

        Dispatcher<IMachineInputComponent, int> firePressed { get; }
        DispatcherOnChange<IMachineInputComponent, int> zoomPressed { get; }
    }
}
