/*
 * Holds a settable Vector3 local centre of mass for a rotor machine.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface ILocalCOMComponent
    {
        Vector3 localCOM { get; set; }
    }
}
