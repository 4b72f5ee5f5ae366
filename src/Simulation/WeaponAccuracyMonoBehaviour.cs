using UnityEngine;

namespace Simulation
{
    internal sealed class WeaponAccuracyMonoBehaviour : MonoBehaviour, IWeaponAccuracyStatsComponent, IWeaponAccuracyModifierComponent, IWeaponMovementComponent
    {
        public float baseInAccuracyDegrees { get; set; }
        public float baseAirInaccuracyDegrees { get; set; }
        public float movementInAccuracyDegrees { get; set; }
        public float movementMinThresholdSpeed { get; set; }
        public float movementMaxThresholdSpeed { get; set; }
        public float gunRotationThresholdSlow { get; set; }
        public float movementInAccuracyDecayTime { get; set; }
        public float slowRotationInAccuracyDecayTime { get; set; }
        public float quickRotationInAccuracyDecayTime { get; set; }
        public float movementInAccuracyRecoveryTime { get; set; }
        public float repeatFireInAccuracyTotalDegrees { get; set; }
        public float repeatFireInAccuracyDecayTime { get; set; }
        public float repeatFireInAccuracyRecoveryTime { get; set; }
        public float fireInstantAccuracyDecayDegrees { get; set; }
        public float accuracyNonRecoverTime { get; set; }
        public float accuracyDecayTime { get; set; }

        public float movementAccuracyModifier { get; set; }
        public float repeatFiringModifier { get; set; }
        public float crosshairAccuracyModifier { get; set; }
        public float totalAccuracy { get; set; }

        public Vector3 velocity { get; set; }
        public Vector3 rotationVelocity { get; set; }
        public Vector3 lastPosition { get; set; }
        public Vector3 lastRotation { get; set; }
    }
}
