/*
 * Drives the visuals of nano beam weapons. Each weapon node added gets its beam object, child
 * effects, audio and a preallocated impact-effect pool, and is subscribed to its hit, shot and
 * destroyed events. A shot starts a beam, records an end time and marks the weapon active; every
 * tick, active beams are re-raycast and redrawn, and locally owned ones past their end time are
 * stopped. Stopping a locally owned beam also runs a shot command carrying its machine id and grid
 * position. Stops also come from a network observer, weapon destruction and item changes, and
 * non-miss hits on players spawn pooled impact effects.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.Ticker;
using UnityEngine;

sealed class NanoBeamEffectsEngine : SingleNodeEngine<NanoBeamEffectsNode>, IDependencyInjectable, IWaitForFrameworkDestruction, IQueryableNodeEngine, ITickable
{

    /// <summary>
    /// Handlers attached here receive events by weapon id or item descriptor and do nothing for ids
    /// with no matching node; OnFrameworkDestroyed detaches them again.
    /// </summary>
    public NanoBeamEffectsEngine(NetworkStopNanoBeamObserver beamObserver, FiringObserver inputObserver,
                                    HitInfoSubject attackResult)
    {

        // The factory delegate is cached once so every pool call reuses it; it reads
        // _impactPrefabForInit, which callers set just before asking the pool.
        _createImpactEffect = CreateImpactEffect;
         _beamObserver = beamObserver;
         _inputObserver = inputObserver;
         _attackResult = attackResult;

         _beamObserver.AddAction(StopEffect);
         _inputObserver.AddAction(BeamStarted);
         _attackResult.AddAction(HitSomething);
     }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        // The cooldown command is built here, so StopEffect for a locally owned weapon must not
        // run before injection.
        _updateCoolDownState = Builder.Build<ShotCommand>();
        Items.AddItemHandler(StopOwnedBeams);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        _beamObserver.RemoveAction(StopEffect);
        _inputObserver.RemoveAction(BeamStarted);
        _attackResult.RemoveAction(HitSomething);
        Items.RemoveItemHandler(StopOwnedBeams);
    }


    #region Overriden Methods


    /// <summary>
    /// Before the laser is fired, ready all the extra transforms needed and all other components for one laser shot to ready.
    /// </summary>
    /// <param name="entityView"></param>
    protected override void Add(NanoBeamEffectsNode entityView)
    {
        
		// Keyed by item descriptor so hit notifications, which carry only a descriptor, can find
		// the weapon; a second weapon with the same descriptor replaces the first entry.
		_itemDescs[entityView.itemDescriptorComponent.itemDescriptor] = entityView;

		PrepareBeams(entityView);

		entityView.hitSomethingComponent.hitAlly.subscribers += HitSomething;
        entityView.shootingComponent.shotIsGoingToBeFired.subscribers += BeamStarted;
        entityView.healthStatusComponent.weaponDestroyed.subscribers += StopEffect;

    }


   
    private UnityEngine.GameObject CreateImpactEffect()
    {
        return Pool.AddRecycleOnDisableForGameObject(_impactPrefabForInit, true, true);
    }

    /// <summary>
    /// Unsubscribes the weapon and drops it from the active beams
    /// </summary>
    /// <param name="entityView"></param>
    protected override void Remove(NanoBeamEffectsNode entityView)
    {
        int weaponId = entityView.ID;
        entityView.hitSomethingComponent.hitAlly.subscribers -= HitSomething;
        entityView.shootingComponent.shotIsGoingToBeFired.subscribers -= BeamStarted;
        entityView.healthStatusComponent.weaponDestroyed.subscribers -= StopEffect;
        // Removing the id keeps a beam that was running from staying in the set that Tick walks.
        if (_activeWeapons.ContainsKey(weaponId))
        { _activeWeapons.Remove(weaponId); }
    }

    #endregion

    #region Observers
    /// <summary>
    /// Stops the active beams of the weapons owned by me when an item changes
    /// </summary>
    void StopOwnedBeams(int id, ItemDescriptor itemDescriptor)
    {
        // Walks every node, not just active ones, and stops only beams that are both locally owned
        // and running; beams of other owners keep going.
        FasterReadOnlyListCast<INode, NanoBeamEffectsNode> nodes = _nodesDB.QueryNodes<NanoBeamEffectsNode>();
        for (int index = 0; index < nodes.Count; index++)
        {
            NanoBeamEffectsNode node = nodes[index];
            int weaponId = node.ID;
            if (node.ownerComponent.weaponOwnedByMe && _activeWeapons.ContainsKey(weaponId))
            {
                StopEffect(ref weaponId);
            }
        }
    }

    void StopEffect(IWeaponHealthStatusComponent healthStatusComponent, int weaponId)
    {
        StopEffect(ref weaponId);
    }

    /// <summary>
    /// Observer notification of hits / misses
    /// </summary>
    void HitSomething(ref HitInfo hitInfo)
    {
        // create an hit effect
        ItemDescriptor itemDesc = hitInfo.itemDescriptor;
		// Only registered descriptors, player targets and non-miss hits spawn an impact; misses
		// and other target types are ignored here.
		if (_itemDescs.ContainsKey(itemDesc)&&hitInfo.targetType==TargetType.Player&&!hitInfo.isMiss)
		{ HitSomething(null, hitInfo);}
    }
    /// <summary>
    /// Remote Observer that gets the notifications when laser is fired
    /// </summary>
    void BeamStarted(ref FiringInfo firingInfo)
    {
        BeamStarted(firingInfo.weaponId);
    }

    void BeamStarted(IShootingComponent shootingComponent, int weaponId)
    {
        BeamStarted(weaponId);
    }

	void BeamStarted(int weaponId)
	{
        NanoBeamEffectsNode node;

        if (_nodesDB.QueryNode<NanoBeamEffectsNode>(weaponId, out node))
        {
            // The end time is now plus the weapon cooldown: a shot at Time.time 10.0 with a
            // cooldown of 0.5 gives 10.5, and each new shot pushes it forward again.
            node.beamTimeComponent.endTime = UnityEngine.Time.time + node.weaponCooldownComponent.weaponCooldown;
            // doStart true makes TriggerFXBasedOnConditions call StartBeam rather than update or
            // stop.
            TriggerEffect(true, false, node);
			// The check keeps a repeat shot on a running beam from adding a duplicate key.
			if(!_activeWeapons.ContainsKey(weaponId))
			{ _activeWeapons.Add(weaponId,node);}

        }
    }

    void StopEffect(ref int weaponNetID)
    {
        NanoBeamEffectsNode entityView;
        if (_nodesDB.QueryNode<NanoBeamEffectsNode>(weaponNetID, out entityView))
        {
            if(entityView.ownerComponent.weaponOwnedByMe)
            { _cooldownUpdateParam.SetUpdateParameters(entityView.ownerComponent.machineId, entityView.cubePositionComponent.gridPos);
                _updateCoolDownState.Inject(_cooldownUpdateParam);
                _updateCoolDownState.Execute();
                }
            // The stop effect runs even when the weapon was not in the active set.
            TriggerEffect(false, true, entityView);

            if (_activeWeapons.ContainsKey(weaponNetID))
            { _activeWeapons.Remove(weaponNetID); }
        }
    }
    #endregion

    #region ITickable
    public void Tick(float deltaSec)
    {
        // Stopping removes entries from _activeWeapons, which would break this enumeration, so due
        // ids are collected in _idsToStopNextTick and stopped after the loop.
        var enumarator = _activeWeapons.GetEnumerator();
        while (enumarator.MoveNext())
        {
            CheckIfBeamShouldStop(enumarator.Current.Key);
        }

        for (var index = 0; index < _idsToStopNextTick.Count; index++)
        {
            var weaponId = _idsToStopNextTick[index];

            StopEffect(ref weaponId);
        }
        // Cleared after use so each queued id is stopped once.
        _idsToStopNextTick.Clear();
    }
    #endregion
    
    #region Simulation 
    void CheckIfBeamShouldStop (int weaponId)
    {
        NanoBeamEffectsNode entityView;
        if (_nodesDB.QueryNode<NanoBeamEffectsNode>(weaponId, out entityView))
        {
            // Beams not owned locally never expire here; they end through the stop observer or the
            // weapon-destroyed event. For owned beams the comparison is strict: with an end time
            // of 10.5, a tick at exactly 10.5 still updates and only a later tick queues the stop.
            if (entityView.ownerComponent.weaponOwnedByMe)
            {
                if (Time.time > entityView.beamTimeComponent.endTime)
                {
                    _idsToStopNextTick.Add(weaponId);
                }
                else
                    TriggerEffect(false, false, entityView);

            }
            else
                TriggerEffect(false, false, entityView);
        }
    }

    void TriggerEffect(bool doStartEffect, bool doStopEffect, NanoBeamEffectsNode node)
    {
        
        float beamDist;
    
        BeamState beamConditions = new BeamState();
        beamConditions.doStart = doStartEffect;
        beamConditions.doStop = doStopEffect;

        HitScanner.ScanRay raycastParams = new HitScanner.ScanRay();
        // The ray starts at the first muzzle location, points along the vertical transform's
        // forward and is limited to the projectile max range.
        raycastParams.Origin = node.muzzleFlashComponent.muzzleFlashLocations[0].position;
        raycastParams.Direction = node.weaponRotationTransformsComponent.verticalTransform.forward;
        raycastParams.Range = node.projectileRangeComponent.maxRange;
        HitResult hitResult = new HitResult();

        CheckForValidRaycastHit(node.ownerComponent, ref raycastParams, ref hitResult, ref beamConditions);

        // Distance to the hit point is taken first; if the scan found no valid hit, it is replaced
        // by the distance to the raycast component's aim point.
        beamDist = Vector3.Distance(hitResult.hitPoint, raycastParams.Origin);
        if (!beamConditions.isValidHit)
        {
            beamDist = Vector3.Distance(raycastParams.Origin, node.raycastComponent.weaponRaycast.aimPoint);
        }

        InventoryItem faction = null;
        BadgeEventSource client = null;
        // Only a player hit that is not the shooter itself resolves the target machine and builds
        // the key from the hit cell.
        if (beamConditions.isEnemyShot && !beamConditions.isSelfShot)
        {
            client = Machines.Get(hitResult.targetType, hitResult.hitTargetMachineId);
            faction = ShotKeyFactory.Create(hitResult.cellHit.Cell, client);
        }

        TriggerFXBasedOnConditions(node, ref beamConditions, hitResult.normal, beamDist, faction);
    }
   
    void TriggerFXBasedOnConditions(NanoBeamEffectsNode node, ref BeamState beamConditions, Vector3 normal, float beamDist, InventoryItem faction)
    {
        Vector3 beamStart = node.muzzleFlashComponent.muzzleFlashLocations[0].position;
        // Worked: a start of (0,1,0), a forward of (0,0,1) and a distance of 20 give an end of
        // (0,1,20).
        Vector3 endPosition = beamStart + node.weaponRotationTransformsComponent.verticalTransform.forward * beamDist;   //start + (direction * distance)
                   

        // Start wins over stop if both are set; with neither set, the beam is updated in place,
        // which is the per-tick case.
        if (beamConditions.doStart)
        {
            node.nanoGfxControllerComponent.controller.StartBeam(endPosition, beamDist, ref beamConditions, normal);
        }
        else if (beamConditions.doStop)
        {
            node.nanoGfxControllerComponent.controller.StopBeam();
        }
        else
        {
            //Update
            node.nanoGfxControllerComponent.controller.UpdateBeam(endPosition, beamDist, ref beamConditions, normal);
        }
    }

   void CheckForValidRaycastHit(IWeaponOwnerComponent ownerComponent, ref HitScanner.ScanRay raycastParameters, ref HitResult hitResult, ref BeamState beamConditions)
    {
        // Flags are reset up front, so a failed scan leaves an environment target that is neither
        // a valid hit nor a miss.
        beamConditions.isValidHit = false;
        beamConditions.isMiss = false;
        beamConditions.isEnemyShot = false;
        beamConditions.targetType = TargetType.Environment;


        HitScanner.ScanContext queryParameters = new HitScanner.ScanContext();
        queryParameters.EntityLookup = HitResolver;
        queryParameters.TeamRelations = Penetration;
        queryParameters.MachineRegistry = Environment;
        queryParameters.DamageProfiles = Machines;
        // The shield tag depends on whether the owner is an enemy, and the primary-pass flag on
        // whether it is AI-owned.
        queryParameters.ShieldTag = ownerComponent.isEnemy ? HitScanner.SecondaryTag : HitScanner.PrimaryTag;
        queryParameters.OwnerMachineId = ownerComponent.ownerId;
        queryParameters.IsPrimaryPass = ownerComponent.ownedByAi;
        bool isValidHit = HitScanner.Scan(ref raycastParameters, ref queryParameters, ref hitResult);
        if (isValidHit)
        {
            beamConditions.isValidHit = true;
            beamConditions.targetType = hitResult.targetType;
            // Any player hit counts as an enemy shot here, allies included; whether it is a miss
            // is decided below.
            if (hitResult.targetType == TargetType.Player)
            {
                beamConditions.isEnemyShot = true;
                beamConditions.isSelfShot = hitResult.hitSelf;
                bool isCorrectTag = true;
                MachineNode entityView;
                // When the hit machine is not in the node database, the tag check stays true.
                if (_nodesDB.QueryNode<MachineNode>(hitResult.hitTargetMachineId, out entityView))
                {
                    isCorrectTag =  entityView.machineData.IsLocallyOwned();
                }
                // An ally hit on a locally owned machine, or one not found, becomes a miss when
                // the ally registry reports a teammate.
                if (hitResult.hitAlly && isCorrectTag)
                {
                    beamConditions.isMiss = Allies.IsTeamMate(TargetType.Player, hitResult.hitTargetMachineId);                      

                }
            }
        }

    }


    void HitSomething(IHitSomethingComponent hit, HitInfo hitInfo)
    {
        // Indexes directly, so the descriptor must already have been registered by Add; an unknown
        // descriptor throws.
        NanoBeamEffectsNode entityView = _itemDescs[hitInfo.itemDescriptor];
        GameObject prefab;
        // The hit's own enemy flag picks the enemy-variant impact prefab.
        if (hitInfo.isEnemy)
        {
            prefab = entityView.impactSuccessfulEffect.prefab_E;
        }
        else
        {
            prefab = entityView.impactSuccessfulEffect.prefab;
        }

        var impactGO = prefab;
        		
        InitFXEffect(CreateFXEffectFromPrefab(impactGO), hitInfo.hitPos, hitInfo.rotation);
    }

    GameObject CreateFXEffectFromPrefab(GameObject prefab)
    {
        // Must be set before Pool.Use, because the pool's factory delegate reads this field when
        // it needs a new instance; the pool is keyed by prefab name.
        _impactPrefabForInit = prefab;
        return Pool.Use(_impactPrefabForInit.name, _createImpactEffect);
    }

    void InitFXEffect(GameObject effect, Vector3 position, Quaternion rotation)
    {
        // A null result from the pool is skipped; otherwise the effect is enabled and placed at
        // the hit position and rotation.
        if (effect != null)
        {
            effect.SetActive(true);
            effect.transform.position = position;
            effect.transform.rotation = rotation;
        }
    }
    #endregion
  

    #region Semi Private Methods
    void PrepareBeams(NanoBeamEffectsNode node)
    {

        GameObject prefab;
        // The owner's enemy flag picks both this impact prefab and, below, the beam prefab
        // variant.
        if (node.ownerComponent.isEnemy)
        {
            prefab = node.impactSuccessfulEffect.prefab_E;
        }
        else
        {
            prefab = node.impactSuccessfulEffect.prefab;
        }

        _impactPrefabForInit = prefab;
         
        // Fills the pool for this prefab name with two instances up front, built by the factory
        // delegate from the field just set.
        Pool.Preallocate(_impactPrefabForInit.name, _normalPoolSize, _createImpactEffect);

        GameObject beamPrefab;

        if(node.ownerComponent.isEnemy)
        {
            beamPrefab = node.beamPrefabComponent.beamPrefabEnemy;
        }
        else
        {
            beamPrefab = node.beamPrefabComponent.beamPrefab;
        }

        GameObject go = GameObjectPool.CreateGameObjectFromPrefab(beamPrefab);
        // The beam is parented to the first muzzle location with an identity local transform, so
        // it follows the muzzle.
        go.transform.parent = node.muzzleFlashComponent.muzzleFlashLocations[0];
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        node.nanoGfxControllerComponent.controller = go.GetComponent<NanoBeamGfxController>();
        // The controller gets the same max range that TriggerEffect uses as the ray range.
        node.nanoGfxControllerComponent.controller.MaxRange = node.projectileRangeComponent.maxRange;

        InitBeamEffects(node);
        
  

    }

    void InitBeamEffects(NanoBeamEffectsNode node)
    {
        bool isEnemy = node.ownerComponent.isEnemy;
        Transform muzzleFlashLoc = node.muzzleFlashComponent.muzzleFlashLocations[0];

        GameObject go = InitNanoBeamChildFXObject(muzzleFlashLoc, node.impactSelfEffect.prefab);
        node.nanoGfxControllerComponent.controller.HitSelfEffect = go;

        go = InitNanoBeamChildFXObject(muzzleFlashLoc, node.impactEnvironmentEffect.prefab);
        node.nanoGfxControllerComponent.controller.DustImpactEffect = go;

   
        go = InitNanoBeamChildFXObject(muzzleFlashLoc, isEnemy ? node.muzzleFlashComponent.muzzleFlashPrefabEnemy : node.muzzleFlashComponent.muzzleFlashPrefab);
        node.nanoGfxControllerComponent.controller.MuzzleFlashAttack = go;


        node.nanoGfxControllerComponent.controller.LaserStart = node.nanoBeamAudioComponent.laserStartAudio;
        node.nanoGfxControllerComponent.controller.LaserEnd = node.nanoBeamAudioComponent.laserEndAudio;
        node.nanoGfxControllerComponent.controller.LaserLoop = node.nanoBeamAudioComponent.laserLoopAudio;

        node.nanoGfxControllerComponent.controller.DisruptorStart = node.nanoBeamAudioComponent.disruptorStartAudio;
        node.nanoGfxControllerComponent.controller.DisruptorEnd = node.nanoBeamAudioComponent.disruptorEndAudio;
        node.nanoGfxControllerComponent.controller.DisruptorLoop = node.nanoBeamAudioComponent.disruptorLoopAudio;
        node.nanoGfxControllerComponent.controller.AudioHitGround = node.nanoBeamAudioComponent.hitGroundAudio;

        // Called last, after every effect object and audio clip has been assigned to the
        // controller.
        node.nanoGfxControllerComponent.controller.InitialiseBeamEffects();
    }

    GameObject InitNanoBeamChildFXObject(Transform muzzleFlashLoc, GameObject prefab)
    {

        GameObject go = GameObjectPool.CreateGameObjectFromPrefab(prefab);
        // Each child FX sits at the muzzle location with an identity local transform and is left
        // inactive when created.
        go.transform.parent = muzzleFlashLoc;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.SetActive(false);

        return go;
    }

    #endregion

    #region Class Attributes

    public IEngineNodeDB nodesDB { set { _nodesDB = value; } }

    IEngineNodeDB _nodesDB;
    /// <summary>
    /// Ids of weapons whose beams are running, walked each tick; the initial capacity is 12.
    /// </summary>
    Dictionary<int, NanoBeamEffectsNode> _activeWeapons = new Dictionary<int, NanoBeamEffectsNode>(12);
	Dictionary<ItemDescriptor, NanoBeamEffectsNode> _itemDescs = new Dictionary<ItemDescriptor, NanoBeamEffectsNode>();
    GameObject _impactPrefabForInit;
    NetworkStopNanoBeamObserver _beamObserver = null;
    FiringObserver _inputObserver = null;
    HitInfoSubject _attackResult = null;
	/// <summary>
	/// Ids due to stop, filled while Tick enumerates the active weapons and drained after that
	/// loop.
	/// </summary>
	FasterList<int> _idsToStopNextTick = new FasterList<int>(10);
	// Used by the "preallocator" and the pool
	readonly int _normalPoolSize = 2;


    readonly Func<GameObject> _createImpactEffect;
    [Inject]
    internal GameObjectPool Pool { get; private set; }
    [Inject]
    internal GameObjectMap HitResolver { get; private set; }
    [Inject]
    internal ITargetRegistry Penetration { get; private set; }
    [Inject]
    internal ParentChildIndex Environment { get; private set; }
    [Inject]
    internal MachineRegistry Machines { get; private set; }
    [Inject]
    internal ITargetRegistry Allies { get; private set; }
    [Inject]
    internal ItemEventHub Items { get; private set; }
    [Inject]
    internal CommandBuilder Builder { get; private set; }
    ShotCommand _updateCoolDownState;
    ShotParameters _cooldownUpdateParam = new ShotParameters();

    #endregion
}
