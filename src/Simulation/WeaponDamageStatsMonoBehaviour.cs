using UnityEngine;

namespace Simulation
{
    internal sealed class WeaponDamageStatsMonoBehaviour : MonoBehaviour, IProjectileDamageStatsComponent, IProjectileSpeedStatsComponent, IProjectileRangeComponent
    {
        public int damage { get; set; }
        public float damageRatioPassedToChassis { get; set; }
        public float damageRatioConducted { get; set; }
        public float protoniumDamageScale { get; set; }
        public float damageBuff { get; set; }
        public float overclockBoost { get; set; }
        public float initialProtonivity { get; set; }
        public float shieldDamageScale { get; set; }

        public float speed { get; set; }

        public float maxRange { get; set; }
    }
}
