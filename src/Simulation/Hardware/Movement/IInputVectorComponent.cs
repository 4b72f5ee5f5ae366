/*
 * Holds a Unity Vector3 input vector that can be both read and replaced.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Movement
{
    public interface IInputVectorComponent
    {
        Vector3 inputVector { get; set; }
    }
}
