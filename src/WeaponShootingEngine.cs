/*
 * Fires weapons for six shooting node types kept in nodeMap by ID. A shot starts either from a
 * node's shotIsGoingToBeFired event or from a FiringObserver update carrying aim data. Both paths
 * end in FireWeapon(node), which dispatches projectile creation, advances the muzzle flash index
 * and, for weapons owned locally or by AI, executes the shot command with the muzzle position. Ids
 * from WeaponNoFireObserver play that node's no-fire sound. The shot command is built only after
 * dependencies are injected, so nothing may fire before that.
 */
using UnityEngine;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Observer;
using System;

sealed class WeaponShootingEngine : INodeEngine<INode>, INodesEngine, IDependencyInjectable, IWaitForFrameworkDestruction
{
    WeaponNoFireObserver noFireObserver;
    FiringObserver firingObserver;
    FireWeaponCommand2 shotCommand;
    GameObject currentPrefab;
    /// <summary>
    /// One message is reused and overwritten for every shot.
    /// </summary>
    MachineStateMessage machineStateMessage = new MachineStateMessage();

    /// <summary>
    /// Dictionary.Add throws if a node with an ID already present is added.
    /// </summary>
    readonly Dictionary<int, WeaponShootingNode> nodeMap = new Dictionary<int, WeaponShootingNode>();

    public WeaponShootingEngine(WeaponNoFireObserver _noFireObserver, FiringObserver _firingObserver)
    {
        noFireObserver = _noFireObserver;
        firingObserver = _firingObserver;

        noFireObserver.AddAction(NoFire);
        firingObserver.AddAction(FireWeaponUpdate);
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        shotCommand = ViewFactory.Build<FireWeaponCommand2>();
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        noFireObserver.RemoveAction(NoFire);
        firingObserver.RemoveAction(FireWeaponUpdate);
    }

    [Inject]
    internal GameObjectPool Pool { get; private set; }

    [Inject]
    internal CommandBuilder ViewFactory { get; private set; }

    [Inject]
    internal IProjectileSpawner ProjectileSpawner { get; private set; }

    public System.Type[] AcceptedNodes()
    {
        return new Type[] { 
            typeof(AeroflakWeaponShootingNode), 
            typeof(LaserWeaponShootingNode),
            typeof(NanoWeaponShootingNode),
            typeof(PlasmaWeaponShootingNode),
            typeof(RocketLauncherShootingNode),
            typeof(IonDistorterShootingNode)
        };
    }

    public void Add(INode obj)
    {
        var node = (WeaponShootingNode)obj;
        node.shootingComponent.shotIsGoingToBeFired.subscribers += FireWeapon;

        nodeMap.Add(node.ID, node);

        // Only weapons not owned by AI get their projectile prefab pooled.
        if (!node.weaponOwner.ownedByAi)
            CreatePools(node.itemCategory.itemCategory, node.weaponOwner.isEnemy, node.projectilePrefabComponent);
    }

    public void Remove(INode obj)
    {
        var node = (WeaponShootingNode)obj;
        node.shootingComponent.shotIsGoingToBeFired.subscribers -= FireWeapon;

        nodeMap.Remove(node.ID);
    }

    void CreatePools(ItemCategory type, bool isEnemy, IWeaponProjectilePrefabComponent entity)
    {
        currentPrefab = isEnemy ? entity.projectilePrefabEnemy : entity.projectilePrefab;
        
        ProjectileSpawner.EnsurePrefabPooled(currentPrefab, type);
    }

    void FireWeaponUpdate(ref FiringInfo info)
    {
        WeaponShootingNode node;

        // Updates for unknown weapon ids are ignored. A known id gets its aim data written before
        // firing, so the projectile uses the new direction.
        if (nodeMap.TryGetValue(info.weaponId, out node))
        {
            node.aimingComponent.direction = info.direction;
            node.aimingComponent.targetPoint = info.targetPoint;
            node.projectileCreationComponent.launchDirection = info.direction;

            FireWeapon(node);
        }
    }

    void FireWeapon(IShootingComponent shootingComponent, int id)
    {
        // The indexer throws for an id never added, unlike the TryGetValue path above.
        FireWeapon(nodeMap[id]);
    }

    void NoFire(ref int id)
    {
        if (nodeMap.ContainsKey(id))
            PlayNoFireAudio(nodeMap[id]);
    }

    void FireWeapon(WeaponShootingNode node)
    {
        var owner = node.weaponOwner;
        currentPrefab = owner.isEnemy ? node.projectilePrefabComponent.projectilePrefabEnemy : node.projectilePrefabComponent.projectilePrefab;

        var id = node.ID;
        
        node.projectileCreationComponent.createProjectile.Dispatch(ref id);
        
        // Cycles through the flash locations, so with three of them index 2 wraps to 0. There must
        // be at least one location, or the modulo divides by zero.
        node.muzzleFlashComponent.activeMuzzleFlash = (node.muzzleFlashComponent.activeMuzzleFlash + 1) % node.muzzleFlashComponent.muzzleFlashLocations.Count;
        if (owner.weaponOwnedByMe || owner.ownedByAi)
        {
            Vector3 muzzlePos = WeaponAim.GetMuzzlePosition(node.muzzleFlashComponent);
            UploadHitCmd(muzzlePos, node.projectileCreationComponent.launchDirection, owner.machineId, owner.ownerId, node.cubePositionComponent.gridPos);
        }
    }

    void UploadHitCmd(Vector3 worldPos, Vector3 vDirection, int _machineID, int _ownerID, Byte3 gridPos)
    {
        // The message is filled, injected and executed at once, so reusing the single instance is
        // fine while shots run one after another.
        machineStateMessage.SetState(worldPos, vDirection, _machineID, _ownerID, gridPos);
        
        shotCommand.Inject(machineStateMessage);
        shotCommand.Execute();
    }

    void PlayNoFireAudio(WeaponShootingNode node)
    {
        var go = node.transformComponent.T;
        var id = node.noFireAudioComponent.noFireAudio;
        
        // Posts the no-fire sound on the node's own GameObject.
        Fabric.EventManager.Instance.PostEvent(id, Fabric.EventAction.PlaySound, null, go.gameObject);
    }
}
