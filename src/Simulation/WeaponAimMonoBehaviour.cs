using UnityEngine;

namespace Simulation
{
    internal sealed class WeaponAimMonoBehaviour : MonoBehaviour, IAimingVariablesComponent, IAimSpeedComponent, IMoveLimitsComponent, IWeaponRotatationTransformsComponent, IWeaponMountingModeComponent, IWeaponRaycastComponent, IVisibilityComponent, IWeaponActiveComponent, ITransformComponent
    {
        public float speed;
        public float minHorizontalAngle = -180f;
        public float maxHorizontalAngle = 180f;
        public float minVerticalAngle = -90f;
        public float maxVerticalAngle = 90f;
        public Transform horizontalRotation;
        public Transform verticalRotation;
        public MountMode mounting;

        private bool _active = true;

        public Vector3 targetPoint { get; set; }
        public Vector3 direction { get; set; }
        public Vector3 autoAimPoint { get; set; }
        public bool autoAimEnabled { get; set; }
        public bool changingAimQuickly { get; set; }
        public bool largeAimOffset { get; set; }
        public bool isBlocked { get; set; }
        public float sqrRotationVelocity { get; set; }
        public float currHorizAngle { get; set; }
        public float currVertAngle { get; set; }
        public float targetHorizAngle { get; set; }
        public float targetVertAngle { get; set; }
        public Quaternion initialHorizRot { get; set; }
        public Quaternion initialVertRot { get; set; }

        public float aimSpeed { get { return speed; } }

        public float minHorizAngle { get { return minHorizontalAngle; } }
        float IMoveLimitsComponent.maxHorizAngle { get { return maxHorizontalAngle; } }
        float IMoveLimitsComponent.minVerticalAngle { get { return minVerticalAngle; } }
        float IMoveLimitsComponent.maxVerticalAngle { get { return maxVerticalAngle; } }

        public Transform horizontalTransform { get { return horizontalRotation; } }
        public Transform verticalTransform { get { return verticalRotation; } }

        public MountMode mountingMode { get { return mounting; } }

        public WeaponRaycast weaponRaycast { get; set; }

        public bool isHidden { get { return !gameObject.activeInHierarchy; } }

        public bool active { get { return _active; } set { _active = value; } }

        public Transform T { get { return transform; } }

        private void Awake()
        {
            if (horizontalRotation == null)
            {
                horizontalRotation = transform;
            }
            if (verticalRotation == null)
            {
                verticalRotation = horizontalRotation;
            }
        }
    }
}
