using UnityEngine;

namespace Simulation
{
    public sealed class RailProjectileTrailMonoBehaviour : MonoBehaviour, IRailProjectileTrailComponent
    {
        public GameObject mesh;
        public GameObject glow;
        public GameObject trail;
        public GameObject smokeObject;
        public float beamCollapseMultiplier = 1f;
        public float smokeRotation;
        public float smokeDiameterScale;
        public float smokeFadeStartDelay;
        public float smokeFadePerSecond;
        public float smokeTilingScale = 1f;

        private Vector3 _originalSmokeScale;
        private float _originalBeamCollapseTime;

        public GameObject projectileMesh { get { return mesh; } }
        public GameObject projectileGlow { get { return glow; } }
        public TrailRenderer projectileTrail { get { return trail.GetComponent<TrailRenderer>(); } }
        public Transform smoke { get { return smokeObject.transform; } }
        public Material smokeMaterial { get { return smokeObject.GetComponent<Renderer>().material; } }
        public Vector3 originalSmokeScale { get { return _originalSmokeScale; } }
        public float originalBeamCollapseTime { get { return _originalBeamCollapseTime; } }
        public float beamCollapseTimeMultiplier { get { return beamCollapseMultiplier; } }
        public float smokeRotateRate { get { return smokeRotation; } }
        public float smokeDiameterScaleRate { get { return smokeDiameterScale; } }
        public float smokeFadeDelay { get { return smokeFadeStartDelay; } }
        public float smokeFadeUnitsPerSecond { get { return smokeFadePerSecond; } }
        public float tilingScale { get { return smokeTilingScale; } }
        public float currentSmokeFadeAmount { get; set; }
        public bool allowFadeSmoke { get; set; }

        private void Start()
        {
            _originalSmokeScale = smokeObject.transform.localScale;
            _originalBeamCollapseTime = projectileTrail.time;
        }
    }
}
