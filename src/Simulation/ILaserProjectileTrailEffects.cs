/*
 * Holds a laser projectile's trail GameObject and TrailRenderer, a settable disable countdown and
 * trail-reset flag, and a read-only default trail time.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface ILaserProjectileTrailEffects
    {
        GameObject trailRendererObject { get; }
        TrailRenderer trailRenderer { get; }
        float disableCountdown { get; set; }
        bool trailResetNeeded { get; set; }
        float defaultTrailTime { get; }
    }
}
