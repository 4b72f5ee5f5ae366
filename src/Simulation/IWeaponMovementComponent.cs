/*
 * Holds settable weapon velocity and rotation velocity, plus last position and last rotation, with
 * the rotation kept as a Vector3.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation
{
    public interface IWeaponMovementComponent
    {
        Vector3 velocity { get; set; }
        Vector3 rotationVelocity { get; set; }
        Vector3 lastPosition { get; set; }
        Vector3 lastRotation { get; set; }
    }
}
