/*
 * Exposes the machine's IMachineControl input wrapper to rotor code, read-only.
 */
using Svelto.ES.Legacy;
using Simulation;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IInputWrapperComponent
    {
        IMachineControl inputWrapper { get; }
    }
}
