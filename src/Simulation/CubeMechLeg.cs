using UnityEngine;

namespace Simulation
{
    internal sealed class CubeMechLeg : CubeLegBase
    {
        private const int FOOT_COLLIDER_COUNT = 3;

        public Transform footIKTransform;
        public SphereCollider[] colliders = new SphereCollider[0];
        public float supportRadius = 0.5f;
        public float startOfDropTime = 0.15f;
        public float percentageOfForwardStride = 1f;
        public float blockDetectionTime = 0.1f;
        public int tier;

        public Vector3 footPosition;
        public Vector3 updatedForcePoint;

        public ProjectileState legData { get; private set; }
        public BipedCubeGraphics legGraphics { get; private set; }
        public MechLegEffects legEffects { get; private set; }

        private void Awake()
        {
            T = transform;
            if (footIKTransform == null)
            {
                footIKTransform = T;
            }
            legData = new ProjectileState(footIKTransform, blockDetectionTime);
            legGraphics = GetComponentInChildren<BipedCubeGraphics>();
            if (legGraphics == null)
            {
                legGraphics = gameObject.AddComponent<BipedCubeGraphics>();
            }
            legEffects = GetComponentInChildren<MechLegEffects>();
            if (legEffects == null)
            {
                legEffects = gameObject.AddComponent<MechLegEffects>();
            }
            if (colliders.Length < FOOT_COLLIDER_COUNT)
            {
                colliders = GetComponentsInChildren<SphereCollider>(true);
            }
            if (colliders.Length < FOOT_COLLIDER_COUNT)
            {
                SphereCollider[] footColliders = new SphereCollider[FOOT_COLLIDER_COUNT];
                for (int i = 0; i < FOOT_COLLIDER_COUNT; i++)
                {
                    footColliders[i] = i < colliders.Length ? colliders[i] : gameObject.AddComponent<SphereCollider>();
                }
                colliders = footColliders;
            }
            footPosition = footIKTransform.position;
            UpdateCachedValues();
        }
    }
}
