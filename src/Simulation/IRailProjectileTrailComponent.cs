using UnityEngine;

namespace Simulation
{
    public interface IRailProjectileTrailComponent
    {
        GameObject projectileMesh { get; }
        GameObject projectileGlow { get; }
        TrailRenderer projectileTrail { get; }
        Transform smoke { get; }
        Material smokeMaterial { get; }
        Vector3 originalSmokeScale { get; }
        float originalBeamCollapseTime { get; }
        float beamCollapseTimeMultiplier { get; }
        float smokeRotateRate { get; }
        float smokeDiameterScaleRate { get; }
        float smokeFadeDelay { get; }
        float smokeFadeUnitsPerSecond { get; }
        float tilingScale { get; }
        float currentSmokeFadeAmount { get; set; }
        bool allowFadeSmoke { get; set; }
    }
}
