using System.Collections.Generic;
using Simulation;
using Svelto.IoC;
using UnityEngine;

internal sealed class IProjectileSpawner
{
    private const int PreallocatedProjectiles = 8;

    private readonly HashSet<int> _pooledPrefabs = new HashSet<int>();

    [Inject]
    internal GameObjectPool Pool { private get; set; }

    [Inject]
    internal Svelto.ES.IEntityFactory EntityFactory { private get; set; }

    public void EnsurePrefabPooled(GameObject prefab, ItemCategory category)
    {
        if (prefab == null)
        {
            return;
        }
        int poolId = prefab.GetInstanceID();
        if (!_pooledPrefabs.Add(poolId))
        {
            return;
        }
        Pool.Preallocate(poolId, PreallocatedProjectiles, () => CreateProjectile(prefab));
    }

    public GameObject Dispatch(WeaponShootingNode weapon, ref Vector3 position, ref Vector3 direction)
    {
        return Spawn(weapon, position, direction);
    }

    public GameObject SpawnIonDistorterProjectile(IonDistorterShootingNode weapon, ref Vector3 position, ref Vector3 direction)
    {
        return Spawn(weapon, position, direction);
    }

    public GameObject SaveProjectile(ref RocketLauncherShootingNode weapon, ref Vector3 position, ref Vector3 direction, ref LockOnData lockOnData)
    {
        GameObject projectile = Spawn(weapon, position, direction);
        if (projectile != null)
        {
            ILockOnTargetComponent lockOnTarget = projectile.GetComponent<ILockOnTargetComponent>();
            if (lockOnTarget != null)
            {
                lockOnTarget.hasAcquiredLock = lockOnData.lockedOn;
            }
        }
        return projectile;
    }

    private GameObject Spawn(WeaponShootingNode weapon, Vector3 position, Vector3 direction)
    {
        IWeaponOwnerComponent owner = weapon.weaponOwner;
        GameObject prefab = owner.isEnemy ? weapon.projectilePrefabComponent.projectilePrefabEnemy : weapon.projectilePrefabComponent.projectilePrefab;
        if (prefab == null)
        {
            return null;
        }
        EnsurePrefabPooled(prefab, weapon.itemCategory.itemCategory);
        GameObject projectile = Pool.Use(prefab.GetInstanceID(), () => CreateProjectile(prefab));
        Vector3 launchDirection = direction.sqrMagnitude > 0f ? direction.normalized : weapon.weaponRotationTransforms.verticalTransform.forward;
        Transform transform = projectile.transform;
        transform.position = position;
        transform.rotation = Quaternion.LookRotation(launchDirection);
        Launch(projectile, weapon, position, launchDirection);
        projectile.SetActive(true);
        return projectile;
    }

    private static void Launch(GameObject projectile, WeaponShootingNode weapon, Vector3 position, Vector3 direction)
    {
        IWeaponOwnerComponent owner = weapon.weaponOwner;
        GameObject weaponObject = weapon.transformComponent.T.gameObject;
        BaseProjectileMonoBehaviour projectileParts = projectile.GetComponent<BaseProjectileMonoBehaviour>();
        if (projectileParts != null)
        {
            projectileParts.weaponId = weapon.ID;
            projectileParts.SetItemDescriptor(weapon.itemDescriptorComponent.itemDescriptor);
        }
        IProjectileDamageStatsComponent weaponDamage = weaponObject.GetComponent<IProjectileDamageStatsComponent>();
        IProjectileDamageStatsComponent damage = projectile.GetComponent<IProjectileDamageStatsComponent>();
        if (weaponDamage != null && damage != null)
        {
            damage.damage = weaponDamage.damage;
            damage.damageRatioPassedToChassis = weaponDamage.damageRatioPassedToChassis;
            damage.damageRatioConducted = weaponDamage.damageRatioConducted;
            damage.protoniumDamageScale = weaponDamage.protoniumDamageScale;
            damage.damageBuff = weaponDamage.damageBuff;
            damage.overclockBoost = weaponDamage.overclockBoost;
            damage.initialProtonivity = weaponDamage.initialProtonivity;
            damage.shieldDamageScale = weaponDamage.shieldDamageScale;
        }
        IProjectileRangeComponent weaponRange = weaponObject.GetComponent<IProjectileRangeComponent>();
        IProjectileRangeComponent range = projectile.GetComponent<IProjectileRangeComponent>();
        if (weaponRange != null && range != null)
        {
            range.maxRange = weaponRange.maxRange;
        }
        IProjectileSpeedStatsComponent weaponSpeed = weaponObject.GetComponent<IProjectileSpeedStatsComponent>();
        IProjectileMovementStatsComponent movement = projectile.GetComponent<IProjectileMovementStatsComponent>();
        if (movement != null)
        {
            if (weaponSpeed != null)
            {
                movement.speed = weaponSpeed.speed;
            }
            movement.startPosition = position;
            movement.startDirection = direction;
            movement.startVelocity = direction * movement.speed;
        }
        IProjectileTimeComponent time = projectile.GetComponent<IProjectileTimeComponent>();
        if (time != null)
        {
            time.startTime = Time.time;
        }
        IProjectileOwnerComponent projectileOwner = projectile.GetComponent<IProjectileOwnerComponent>();
        if (projectileOwner != null)
        {
            projectileOwner.ownerId = owner.ownerId;
            projectileOwner.ownerTeam = owner.ownerTeam;
            projectileOwner.machineId = owner.machineId;
            projectileOwner.isEnemy = owner.isEnemy;
            projectileOwner.isAi = owner.ownedByAi;
            projectileOwner.ownedByMe = owner.weaponOwnedByMe;
            projectileOwner.reportDamage = owner.weaponOwnedByMe || owner.ownedByAi;
        }
        IPredictedProjectilePositionComponent predicted = projectile.GetComponent<IPredictedProjectilePositionComponent>();
        if (predicted != null)
        {
            predicted.currentPos = position;
            predicted.nextPos = position;
        }
        IProjectileAliveComponent alive = projectile.GetComponent<IProjectileAliveComponent>();
        if (alive != null)
        {
            alive.active = true;
            alive.justFired = true;
        }
    }

    private GameObject CreateProjectile(GameObject prefab)
    {
        GameObject projectile = GameObjectPool.CreateGameObjectFromPrefab(prefab);
        projectile.AddComponent<PooledGameObject>().recycleOnDisable = true;
        projectile.SetActive(false);
        Svelto.ES.IEntityDescriptorHolder holder = projectile.GetComponent<Svelto.ES.IEntityDescriptorHolder>();
        if (holder != null)
        {
            EntityFactory.BuildEntity(projectile.GetInstanceID(), holder.BuildDescriptorType());
        }
        return projectile;
    }
}
