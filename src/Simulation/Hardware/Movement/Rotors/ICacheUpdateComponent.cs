/*
 * Holds one settable flag, updateRequired, that marks rotor data for an update.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface ICacheUpdateComponent
    {
        bool updateRequired { get; set; }
    }
}
