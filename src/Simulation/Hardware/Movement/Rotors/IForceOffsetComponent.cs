/*
 * Holds a settable Vector3, localForceOffset, for where rotor force is offset.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IForceOffsetComponent
    {
        Vector3 localForceOffset { get; set; }
    }
}
