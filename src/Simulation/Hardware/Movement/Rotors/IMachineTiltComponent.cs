/*
 * Holds three settable local tilt vectors for a machine: a movement tilt, a target tilt and a
 * balance tilt.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IMachineTiltComponent
    {
        Vector3 localMovementTilt { get; set; }
        Vector3 targetLocalTilt { get; set; }
        Vector3 localBalanceTilt { get; set; }
    }
}
