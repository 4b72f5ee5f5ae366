/*
 * Gives read-only access to the Unity Transform used as the spinning pivot.
 */
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface ISpinningPivotTransformComponent
    {
        Transform spinningPivot { get; }
    }
}
