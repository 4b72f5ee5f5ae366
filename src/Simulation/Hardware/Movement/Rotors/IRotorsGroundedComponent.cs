/*
 * Stores a settable grounded flag with the previous descending flag and the previous position as a
 * Unity Vector3.
 */
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IRotorsGroundedComponent
    {
        bool grounded { get; set; }
        bool prevDescending { get; set; }
        Vector3 prevPosition { get; set; }
    }
}
