/*
 * Exposes a read-only initial position and rotation for a tesla part.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IInitialTeslaPositionComponent
    {
        Vector3 initialPosition { get; }
        Quaternion initialRotation { get; }
    }
}
