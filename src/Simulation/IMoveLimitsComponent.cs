/*
 * Exposes read-only minimum and maximum angles, horizontal and vertical, as movement limits.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IMoveLimitsComponent
    {   
        float minHorizAngle { get; }
        float maxHorizAngle { get; }
        float minVerticalAngle { get; }
        float maxVerticalAngle { get; }
    }
}
