/*
 * Gives read-only access to the Unity Transform used as the tilt pivot.
 */
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface ITiltPivotTransformComponent
    {
        Transform tiltPivot { get; }
    }
}
