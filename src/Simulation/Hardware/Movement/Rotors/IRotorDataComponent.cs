/*
 * Exposes one read-only RotorData value for a rotor.
 */
using Svelto.ES.Legacy;
using Simulation.Hardware.Movement;
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IRotorDataComponent
    {
        RotorData rotorData { get; }
    }
}
