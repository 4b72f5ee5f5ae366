/*
 * Handles rocket launcher shots. Each added node's projectile-creation event is wired to
 * onProjectCreated. That method spawns the projectile through the injected spawner with the
 * shooter's latest lock-on data, then dispatches recoil, camera shake, muzzle flash and firing
 * sound. Lock-on data per owner id comes from the observer passed to the constructor; it starts
 * empty when a node is added and is dropped when the node is removed. Tick separately releases
 * queued effect objects one at a time, at least 0.2 seconds apart.
 */
using Svelto.ES;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.Ticker;
using Simulation;

using UnityEngine;
using System.Collections.Generic;

sealed class RocketLauncherShootingEngine : SingleNodeEngine<RocketLauncherShootingNode>, ITickable, IQueryableNodeEngine
{
    /// <summary>
    /// Keyed by weaponOwner.ownerId, starting with room for 30 entries and growing as needed.
    /// </summary>
    Dictionary<int, LockOnData> _shooterId2LockOnData = new Dictionary<int, LockOnData>(30);

    public RocketLauncherShootingEngine(WeaponFiredObservable weaponFiredData, LockOnStateObserver onLockOnStateChanged)
    {
        _weaponFiredData = weaponFiredData;
        onLockOnStateChanged.AddAction(SaveLockOnData);
    }

    [Inject]
    internal IProjectileSpawner ProjectileFactory { get; private set; }

    [Inject]
    internal ColliderLookup EffectsPlayer { get; private set; }

	public void Tick(float deltaSec)
	{
        // Example: three objects queued when the spawn time has passed show at time t, then no
        // earlier than t+0.2 and t+0.4. After the last one the spawn time is not advanced, so a
        // newly queued object can show on the next tick.
        if (rocketLauncherProjectilesPool.Count > 0 && UnityEngine.Time.time > timeToSpawnRocketLauncherFx)
        {
            GameObject fx = rocketLauncherProjectilesPool.Dequeue();
            fx.SetActive(true);

            if (rocketLauncherProjectilesPool.Count > 0)
            {
                timeToSpawnRocketLauncherFx = Time.time + _delayBetweenRockets;
            }
        }
    }

    protected override void Add(RocketLauncherShootingNode node)
    {
        node.projectileCreationComponent.createProjectile.subscribers += onProjectCreated;
        // Adding a node resets its owner's lock-on data, overwriting any saved entry.
        _shooterId2LockOnData[node.weaponOwner.ownerId] = new LockOnData(0, 0, 0, false, new Byte3(0,0,0));
    }

    protected override void Remove(RocketLauncherShootingNode node) 
    {
        node.projectileCreationComponent.createProjectile.subscribers -= onProjectCreated;
        _shooterId2LockOnData.Remove(node.weaponOwner.ownerId);
    }

    void SaveLockOnData(ref LockOnData lockOnData)
    {
        _shooterId2LockOnData[lockOnData.shooterId] = lockOnData;
    }

    void onProjectCreated(IProjectileCreationComponent description, int shooterId)
    {
        RocketLauncherShootingNode shootingNode;
        // A shot whose id matches no node is ignored. The lock-on lookup uses the indexer, which
        // throws KeyNotFoundException if the owner has no entry.
        if (entityDb.QueryNode(shooterId, out shootingNode))
        {
            Vector3 firePos = WeaponAim.GetMuzzlePosition(shootingNode.muzzleFlashComponent);
            var shootdir = description.launchDirection;
            LockOnData lockOnData = _shooterId2LockOnData[shootingNode.weaponOwner.ownerId];
            ProjectileFactory.SaveProjectile(ref shootingNode, ref firePos, ref shootdir, ref lockOnData);
            shootingNode.afterEffectsComponent.applyRecoil.Dispatch(ref shooterId);
            shootingNode.afterEffectsComponent.applyCamShake.Dispatch(ref shooterId);
            shootingNode.afterEffectsComponent.playMuzzleFlash.Dispatch(ref shooterId);
            shootingNode.afterEffectsComponent.playFiringSound.Dispatch(ref shooterId);

            // Only weapons owned by the local player report their fire cost.
            if (shootingNode.weaponOwner.weaponOwnedByMe)
            {
                var weaponFireCost = shootingNode.weaponFireCostComponent.weaponFireCost;
                _weaponFiredData.Dispatch(ref weaponFireCost);
            }
        }
    }

    IEngineNodeDB entityDb { get { return _nodesDB; }}

    /// <summary>
    /// This setter supplies the database that entityDb queries in onProjectCreated.
    /// </summary>
    public IEngineNodeDB nodesDB { set { _nodesDB = value; } }

    WeaponFiredObservable _weaponFiredData;
    float timeToSpawnRocketLauncherFx;
    Queue<GameObject> rocketLauncherProjectilesPool = new Queue<GameObject>();
    float _delayBetweenRockets = 0.2f;
    IEngineNodeDB _nodesDB;

}
