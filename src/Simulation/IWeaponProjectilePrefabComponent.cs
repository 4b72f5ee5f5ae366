/*
 * Exposes read-only projectile prefabs, a default form and an enemy form.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponProjectilePrefabComponent
    {
        GameObject projectilePrefab { get; }
        GameObject projectilePrefabEnemy { get; }
    }
}
