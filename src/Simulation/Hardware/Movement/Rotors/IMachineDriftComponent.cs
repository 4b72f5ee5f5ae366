/*
 * Holds a machine's settable drift targets: a local drift Vector3 and a drift speed float.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IMachineDriftComponent
    {
        Vector3 targetLocalDrift { get; set; }
        float targetDriftSpeed { get; set; }
    }
}
