/*
 * Exposes two inspector-assigned projectile prefabs, one of them for enemies, through
 * IWeaponProjectilePrefabComponent; the explicit interface members return the public fields as
 * they are.
 */
using UnityEngine;

namespace Simulation
{ 
	public sealed class WeaponProjectileMonoBehaviour : MonoBehaviour, IWeaponProjectilePrefabComponent
{
	public GameObject projectilePrefab;
	
	public GameObject projectilePrefabEnemy;

    GameObject IWeaponProjectilePrefabComponent.projectilePrefab
    {
        get { return projectilePrefab; }
    }

    GameObject IWeaponProjectilePrefabComponent.projectilePrefabEnemy
    {
        get { return projectilePrefabEnemy; }
    }

    void Awake()
	{
	}
}
}
