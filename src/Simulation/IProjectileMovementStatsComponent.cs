/*
 * Holds a projectile's settable start direction, start position and start velocity vectors along
 * with a float speed.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation
{
    public interface IProjectileMovementStatsComponent
    {
        Vector3 startDirection { get; set; }
        Vector3 startPosition { get; set; }
        Vector3 startVelocity { get; set; }
        float speed { get; set; }
    }
}
