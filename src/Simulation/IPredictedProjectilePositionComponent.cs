/*
 * Holds settable current and next Vector3 positions for a predicted projectile.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IPredictedProjectilePositionComponent
    {
        Vector3 currentPos { get; set; }
        Vector3 nextPos { get; set; }
    }
}
