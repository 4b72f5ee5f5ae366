using UnityEngine;

namespace Simulation
{
    internal sealed class CubeLeg : CubeLegBase
    {
        public Transform foot;
        public float footOffsetToLegBase;
        public float stoppedVelocityScale = 1f;
        public float holdThreshold = 0.1f;
        public Vector3 swaggerDirection = Vector3.up;
        public DiminishingReturnsScalar diminishingReturns = new DiminishingReturnsScalar();

        public CubeFaceTracker legData { get; private set; }
        public CubeLegGraphics legGraphics { get; private set; }
        public Vector3 exactFootPosition { get; private set; }

        private void Awake()
        {
            T = transform;
            legData = new CubeFaceTracker(T, holdThreshold);
            legGraphics = GetComponentInChildren<CubeLegGraphics>();
            if (legGraphics == null)
            {
                legGraphics = gameObject.AddComponent<CubeLegGraphics>();
            }
            UpdateCachedValues();
        }

        public override void UpdateCachedValues()
        {
            base.UpdateCachedValues();
            exactFootPosition = foot != null ? foot.position : position + down * legData.legDistFromCenter;
            forcePoint = position + forward * footOffsetToLegBase;
        }
    }
}
