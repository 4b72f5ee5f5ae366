using UnityEngine;

namespace Simulation
{
    internal sealed class CubeLeg : MonoBehaviour
    {
        public Transform foot;
        public float footOffsetToLegBase;
        public float validLegRadius = 1f;
        public float maxLegLength = 2f;
        public float stoppedVelocityScale = 1f;
        public float holdThreshold = 0.1f;
        public Vector3 swaggerDirection = Vector3.up;
        public LegMovementSettings movement = new LegMovementSettings();
        public DiminishingReturnsScalar diminishingReturns = new DiminishingReturnsScalar();
        public bool isHidden;

        public Transform T { get; private set; }
        public CubeFaceTracker legData { get; private set; }
        public CubeLegGraphics legGraphics { get; private set; }
        public Vector3 position { get; private set; }
        public Vector3 forward { get; private set; }
        public Vector3 back { get; private set; }
        public Vector3 right { get; private set; }
        public Vector3 left { get; private set; }
        public Vector3 up { get; private set; }
        public Vector3 down { get; private set; }
        public Vector3 forcePoint { get; private set; }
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

        public void UpdateCachedValues()
        {
            position = T.position;
            forward = T.forward;
            back = -forward;
            right = T.right;
            left = -right;
            up = T.up;
            down = -up;
            exactFootPosition = foot != null ? foot.position : position + down * legData.legDistFromCenter;
            forcePoint = position + forward * footOffsetToLegBase;
        }
    }
}
