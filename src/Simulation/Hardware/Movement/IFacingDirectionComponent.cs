/*
 * Exposes three read-only CubeFace values for a part: a legacy direction, an actual direction and
 * a pitch direction.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Movement
{
    public interface IFacingDirectionComponent
    {
        CubeFace legacyDirection { get; }
        CubeFace actualDirection { get; }
        CubeFace pitchDirection { get; }
    }
}
