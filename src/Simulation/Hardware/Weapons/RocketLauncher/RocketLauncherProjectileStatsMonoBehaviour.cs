using UnityEngine;

namespace Simulation.Hardware.Weapons.RocketLauncher
{
    internal sealed class RocketLauncherProjectileStatsMonoBehaviour : MonoBehaviour, IRocketLauncherProjectileStatsComponent
    {
        public float centerDamage { get; set; }
        public float edgeDamage { get; set; }
        public float damageRadius { get; set; }
        public float maxRotationSpeedRad { get; set; }
        public float maxRotationAccelerationRad { get; set; }
        public float initialRotationSpeedRad { get; set; }
    }
}
