/*
 * Exposes a cube's Vector3 position and its Byte3 grid position, both read-only.
 */
using UnityEngine;

namespace Simulation
{
    public interface ICubePositionComponent
    {
        Vector3 position { get; }
        Byte3 gridPos { get; }
    }
}
