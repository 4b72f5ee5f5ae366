/*
 * Holds a rocket projectile GameObject and TrailRenderer, a settable disable countdown and
 * trail-reset flag, and a read-only maximum trail time.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IRocketLauncherProjectileTrailEffects
    {
        GameObject projectile { get; }
        TrailRenderer trailRenderer { get; }
        float disableCountdown { get; set; }
        float maxTrailTime { get; }
        bool trailResetNeeded { get; set; }
    }
}
