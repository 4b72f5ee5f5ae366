/*
 * Holds settable prefabs for laser visual effects, where the projectile, successful impact,
 * protonium hit and fusion shield hit each come in a default and an enemy form.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface ILaserWeaponHitVFX
    {
        GameObject projectilePrefab { get; set; }
        GameObject projectilePrefabEnemy { get; set; }

        GameObject successfulImpactPrefab { get; set; }
        GameObject successfulImpactPrefabEnemy { get; set; }

        /// <summary>
        /// This plain impact prefab is the only entry here with no enemy form.
        /// </summary>
        GameObject impactPrefab { get; set; }

        GameObject protoniumHitPrefab { get; set; }
        GameObject protoniumHitPrefabEnemy { get; set; }

        GameObject fusionShieldHitPrefab { get; set; }
        GameObject fusionShieldHitPrefabEneny { get; set; }
    }
}
