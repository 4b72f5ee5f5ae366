/*
 * Runs lock-on targeting for the local player's rocket launcher and seeker weapons. Locally owned
 * nodes are grouped by item descriptor. Equipping such a weapon copies its lock parameters and
 * arms targeting, and each tick then casts from the screen centre to acquire, keep, switch or drop
 * a target. A lock climbs from idle through locking to success on a timer, and state changes go to
 * the crosshair view, the lock-state observable and, when required, a notification command. Weapon
 * swaps, destroyed targets, released locks and lost sight all go through DisengageLockOn, which
 * resets the lock to idle.
 */
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

sealed class TargetLockEngine : INodeEngine<INode>, INodesEngine, IDependencyInjectable, IWaitForFrameworkDestruction, IQueryableNodeEngine, ITickable
{
    /// <summary>
    /// Lock states. UpdateLockingObject increments the state one step at a time, so from Locking it
    /// passes through 2 before reaching Success at 3.
    /// </summary>
    const int LockOnIdle = 0;
    const int LockOnLocking = 1;
    const int LockOnSuccess = 3;

    /// <summary>
    /// Subscribes four handlers to the injected observables here; OnFrameworkDestroyed removes each
    /// of them.
    /// </summary>
    public TargetLockEngine(LockOnStateObservable lockOnStateObservable,
        ItemUnequippedObservable itemUnequippedObservable,
        ItemObserver itemObserver,
        TargetDestroyedObservable targetDestroyedObservable,
        WeaponFiredObserver weaponFiredObserver)
    {
        _lockOnStateObservable = lockOnStateObservable;

        _itemUnequippedObservable = itemUnequippedObservable;
        _itemUnequippedObservable.AddAction(HandleWeaponChange);

        _itemObserver = itemObserver;
        _itemObserver.AddAction(HandleItemThrowChange);

        _targetDestroyedObservable = targetDestroyedObservable;
        _targetDestroyedObservable.AddAction(HandleLockOnDisengage);

        _weaponFiredObserver = weaponFiredObserver;
        _weaponFiredObserver.AddAction(HandleWeaponFired);
    }

    /// <summary>
    /// Runs after injection because the command builder and event sources used here are injected
    /// properties. Add relies on the node dictionary created here.
    /// </summary>
    void IDependencyInjectable.OnDependenciesInjected()
    {
        _lockOnNodes = new Dictionary<int, LockOnTargetNode>();
        _lockOnNotificationCommand = CommandBuilder.Build<LockOnNotificationCommand>();

        EventRegistry.AddItemHandler(HandleEquippedItemChange);
        LockStateRegistry.AddListener(HandleCubesDestroyed);
        SceneEvents.AddListener(HandleSceneReady);
    }

    /// <summary>
    /// Unsubscribes all seven handlers registered in the constructor and in OnDependenciesInjected.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        EventRegistry.RemoveItemHandler(HandleEquippedItemChange);
        _itemUnequippedObservable.RemoveAction(HandleWeaponChange);
        _itemObserver.RemoveAction(HandleItemThrowChange);
        LockStateRegistry.RemoveListener(HandleCubesDestroyed);
        _targetDestroyedObservable.RemoveAction(HandleLockOnDisengage);
        SceneEvents.RemoveListener(HandleSceneReady);
        _weaponFiredObserver.RemoveAction(HandleWeaponFired);
    }

    [Inject]
    internal GameObjectMap EntityLookup { private get; set; }

    [Inject]
    internal ParentChildIndex TargetIdResolver { private get; set; }

    [Inject]
    internal ITargetRegistry TargetVisibility { private get; set; }

    [Inject]
    internal CrosshairView LockOnView { private get; set; }

    [Inject]
    internal CommandBuilder CommandBuilder { private get; set; }

    [Inject]
    internal ItemEventHub EventRegistry { private get; set; }

    [Inject]
    internal MachineRegistry TargetLocator { private get; set; }

    [Inject]
    internal PlacementRules TargetAliveChecker { private get; set; }

    [Inject]
    internal TargetRigidbodyRegistry RigidbodyLookup { private get; set; }

    [Inject]
    internal CubeDamageEvents LockStateRegistry { private get; set; }

    [Inject]
    internal FrameworkEvents SceneEvents { private get; set; }

    /// <summary>
    /// A shot fired while fully locked makes the next UpdateLockOn pick a new random item on the
    /// target.
    /// </summary>
    void HandleWeaponFired(ref float weaponFireCost)
    {
        if (_lockOnState == LockOnSuccess)
        {
            _weaponFired = true;
        }
    }

    /// <summary>
    /// Tick does nothing until this has fired once, and nothing here clears the flag again.
    /// </summary>
    void HandleSceneReady()
    {
        _playerReadyForLockOnTargeting = true;
    }

    /// <summary>
    /// Drops the lock only when the destroyed target is the one currently locked.
    /// </summary>
    void HandleLockOnDisengage(ref int targetId)
    {
        if (_lockOnTargetPhotonId == targetId && _lockOnTargetAcquired)
        {
            DisengageLockOn();
        }
    }

    /// <summary>
    /// Releases any held lock whenever the event asks for it, whichever machine lost cubes.
    /// </summary>
    void HandleCubesDestroyed(int machineId, FasterList<InventoryItem> items, bool releaseLock)
    {
        if (releaseLock && _lockOnTargetAcquired)
        {
            DisengageLockOn();
        }
    }

    /// <summary>
    /// When an item is unequipped that has the same lock-capable category as the equipped one,
    /// targeting pauses and any lock in progress is dropped; HandleItemThrowChange rearms it.
    /// Before any item has been equipped, nothing happens.
    /// </summary>
    void HandleWeaponChange(ref ItemDescriptor itemDescriptor)
    {
        if (_currentItemDescriptor == null)
        {
            return;
        }

        // && binds tighter than ||, so this reads as both rocket launchers or both seekers.
        if (itemDescriptor.itemCategory == ItemCategory.RocketLauncher &&
            _currentItemDescriptor.itemCategory == ItemCategory.RocketLauncher ||
            itemDescriptor.itemCategory == ItemCategory.Seeker &&
            _currentItemDescriptor.itemCategory == ItemCategory.Seeker)
        {
            _lockOnReady = false;
            _lockOnTargetAcquired = _lockOnCanPurge = false;
            if (_lockOnState > LockOnIdle)
            {
                DisengageLockOn();
            }
        }
    }

    /// <summary>
    /// Rearms targeting for a matching rocket launcher or seeker but leaves the lock state
    /// untouched.
    /// </summary>
    void HandleItemThrowChange(ref ItemDescriptor itemDescriptor)
    {
        if (_currentItemDescriptor != null)
        {
            if ((_currentItemDescriptor.itemCategory == ItemCategory.RocketLauncher &&
                 itemDescriptor.itemCategory == ItemCategory.RocketLauncher) ||
                (_currentItemDescriptor.itemCategory == ItemCategory.Seeker &&
                 itemDescriptor.itemCategory == ItemCategory.Seeker))
            {
                _lockOnReady = true;
            }
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] {typeof(LockOnTargetNode),};
    }

    /// <summary>
    /// Only nodes owned by the local player are tracked, and the last one added sets _machineId
    /// from owner.ownerId and _photonId from owner.machineId. Nodes that share an item descriptor
    /// are grouped so HandleEquippedItemChange can read parameters from the first.
    /// </summary>
    public void Add(INode node)
    {
        LockOnTargetNode lockOnTargetNode = (LockOnTargetNode)node;
        if (lockOnTargetNode.owner.weaponOwnedByMe)
        {
            _lockOnNodes[lockOnTargetNode.ID] = lockOnTargetNode;

            _machineId = lockOnTargetNode.owner.ownerId;
            _photonId = lockOnTargetNode.owner.machineId;

            List<LockOnTargetNode> nodes;
            if (!_itemDescriptorToNodeMap.TryGetValue(lockOnTargetNode.itemDescriptorComponent.itemDescriptor,
                    out nodes))
            {
                _itemDescriptorToNodeMap[lockOnTargetNode.itemDescriptorComponent.itemDescriptor]
                    = nodes = new List<LockOnTargetNode>();
            }

            nodes.Add(lockOnTargetNode);
        }
    }

    /// <summary>
    /// Mirrors Add. The descriptor's list is deleted when it empties, so HandleEquippedItemChange
    /// finds no entry for that weapon. The indexer throws if the node's descriptor was never added.
    /// </summary>
    public void Remove(INode node)
    {
        LockOnTargetNode lockOnTargetNode = (LockOnTargetNode)node;
        if (lockOnTargetNode.owner.weaponOwnedByMe)
        {
            _lockOnNodes.Remove(lockOnTargetNode.ID);
            List<LockOnTargetNode> nodes = _itemDescriptorToNodeMap[lockOnTargetNode.itemDescriptorComponent.itemDescriptor];
            nodes.Remove(lockOnTargetNode);
            if (nodes.Count == 0)
            {
                _itemDescriptorToNodeMap.Remove(lockOnTargetNode.itemDescriptorComponent.itemDescriptor);
            }
        }
    }

    /// <summary>
    /// Lock-on updates only while a lock-capable weapon is armed and the scene has signalled ready.
    /// </summary>
    public void Tick(float deltaTimeSec)
    {
        if (_lockOnReady && _playerReadyForLockOnTargeting)
        {
            UpdateLockOn();
        }
    }

    /// <summary>
    /// Casts from the screen centre up to the weapon's range. Without a target, it tries the direct
    /// hit, or a cone search when loose locking is on. With a target, it drops dead targets,
    /// reselects the aimed item after destruction or a shot, or else updates the lock and handles
    /// switching to another machine.
    /// </summary>
    void UpdateLockOn()
    {
        // Uses the screen centre captured when the engine was created.
        Ray ray = Camera.main.ScreenPointToRay(_screenCenter);
        bool raycastHit = Physics.Raycast(ray.origin, ray.direction, out var hitInfo, _lockOnRange,
            LayerMasks.LayerMask10);
        bool intersectingWithOwnShip = false;

        // Marks the hit as the own ship when it matches an owned node's machine id and
        // LockablesIncludesTarget reports it alive in nodesDB.
        if (raycastHit && LayerClassifier.GetTargetType(hitInfo.collider.gameObject.layer) == TargetType.Player)
        {
            var potentialTarget = hitInfo.collider.gameObject.transform;
            int potentialId = GetIdFromColliderTransform(potentialTarget);
            foreach (var targetNodeKvp in _lockOnNodes)
            {
                intersectingWithOwnShip = targetNodeKvp.Value.owner.machineId == potentialId && LockablesIncludesTarget(potentialId);
            }
        }

        if (!_lockOnTargetAcquired)
        {
            if (raycastHit && LayerClassifier.GetTargetType(hitInfo.collider.gameObject.layer) == TargetType.Player &&
                !intersectingWithOwnShip)
            {
                Transform target = hitInfo.collider.gameObject.transform;
                int targetId = GetIdFromColliderTransform(target);
                // The parent id is what the cloak check and lock notifications use; the hit id is
                // kept as the target machine id.
                int targetPhotonId = TargetIdResolver.GetParent(TargetType.Player, targetId);

                if (!TargetVisibility.IsCloaked(TargetType.Player, targetPhotonId))
                {
                    TryStartLockOnAttempt(targetPhotonId, targetId, ref hitInfo, ref ray);
                }
            }
            else if (_lockOnIsLoose)
            {
                // Falls back to the cone search only when the direct ray gave no usable player.
                AttemptLooseLockOn();
            }
        }
        else if (!TargetAliveChecker.IsAlive(TargetType.Player, _lockOnTargetPhotonId))
        {
            // A lock on a target that is no longer alive is dropped before any other update.
            DisengageLockOn();
        }
        else
        {
            // Picks a new item when the current one is missing or destroyed, or when a shot was
            // fired while locked, provided a target machine id is set.
            if ((_target == null || _target.IsDestroyed() || _weaponFired) && _lockOnTargetMachineId >= 0)
            {
                BadgeEventSource targetMachine = TargetLocator.Get(TargetType.Player, _lockOnTargetMachineId);
                HashSet<InventoryItem> items = targetMachine.GetPlayers();
                if (items.Count > 0)
                {
                    // Integer Random.Range excludes the maximum, so the skip count runs from 0 to
                    // Count-1. With 3 items and a roll of 1, the loop passes the first item and
                    // takes the second.
                    int itemsToSkip = UnityEngine.Random.Range(0, items.Count);
                    foreach (InventoryItem item in items)
                    {
                        if (itemsToSkip-- == 0)
                        {
                            _target = item;
                            break;
                        }
                    }

                    LockOnView.SetAimPoint(_rigidBody.worldCenterOfMass);
                    // Re-announces success so listeners get the newly chosen item's grid position.
                    if (_lockOnState == LockOnSuccess && _lockOnTargetAcquired)
                    {
                        DispatchLockOn(true);
                    }
                }
                else
                {
                    DisengageLockOn();
                }

                // Clears the shot flag and skips the rest of the update, so reselecting takes the
                // whole tick.
                _weaponFired = false;
                return;
            }

            // Target switching is checked only while UpdateLockingObject still keeps the lock and
            // the direct ray hit something.
            if (UpdateLockingObject(raycastHit, ref hitInfo, ref ray, intersectingWithOwnShip) && raycastHit)
            {
                if ((LayerClassifier.GetTargetType(hitInfo.collider.gameObject.layer) == TargetType.Player) && !intersectingWithOwnShip)
                {
                    int hitId = GetIdFromColliderTransform(hitInfo.collider.gameObject.transform);
                    if (hitId != _lockOnTargetMachineId)
                    {
                        // The first tick on another machine, or on a different one than before,
                        // arms a purge timer of changeLockTime seconds. Staying on that same
                        // machine until it expires drops the lock, so the next tick can acquire
                        // it. With 0.5 set at time 10, the drop happens at 10.5 or later.
                        if (!_lockOnCanPurge || _lockOnPurgingId != hitId)
                        {
                            _lockOnCanPurge = true;
                            _lockOnPurgeTimer = Time.time + _lockOnChangeTargetTime;
                            _lockOnPurgingId = hitId;
                        }
                        else
                        {
                            if (Time.time >= _lockOnPurgeTimer)
                            {
                                DisengageLockOn();
                            }
                        }
                    }
                }
                else
                {
                    // Aiming at a non-player or at the own ship cancels a pending switch.
                    _lockOnCanPurge = false;
                }
            }
        }
    }

    /// <summary>
    /// Loose lock: gathers every alive, uncloaked player for which LockablesIncludesTarget is false
    /// and whose centre of mass lies inside the lock cone. It keeps them sorted from most to least
    /// central, then raycasts toward each in turn and tries a lock on the first uncloaked player
    /// that ray hits.
    /// </summary>
    void AttemptLooseLockOn()
    {
        List<int> otherAvatarIds = TargetVisibility.GetNonCloakedIds(TargetType.Player);

        Ray ray = Camera.main.ScreenPointToRay(_screenCenter);
        Vector3 o = ray.origin;
        Vector3 r = ray.direction.normalized;

        foreach (int avatarId in otherAvatarIds)
        {
            int machineId = TargetIdResolver.GetValue(TargetType.Player, avatarId);
            bool isOwnMachine = LockablesIncludesTarget(machineId);

            if (TargetAliveChecker.IsAlive(TargetType.Player, avatarId) && !isOwnMachine)
            {
                Rigidbody rigidBody = RigidbodyLookup.GetRigidbody(TargetType.Player, machineId);
                Vector3 normalizedTargetDirection = (rigidBody.worldCenterOfMass - o).normalized;
                float dot = Vector3.Dot(r, normalizedTargetDirection);

                // The threshold is a cosine, so a larger dot is closer to the view ray; 0.9 admits
                // targets within about 26 degrees.
                if (dot > _lockOnConeAngle)
                {
                    ConeCandidate candidate = new ConeCandidate(normalizedTargetDirection, dot);
                    bool insert = true;
                    // Insertion sort by descending dot, so equal dots keep arrival order. For
                    // example, [0.99, 0.93] plus 0.95 becomes [0.99, 0.95, 0.93].
                    for (int i = 0; i < _sortedCandidateTargets.Count; i++)
                    {
                        if (_sortedCandidateTargets[i].dot < dot)
                        {
                            _sortedCandidateTargets.Insert(i, candidate);
                            insert = false;
                            break;
                        }
                    }

                    if (insert)
                    {
                        _sortedCandidateTargets.Add(candidate);
                    }
                }
            }
        }

        if (_sortedCandidateTargets.Count > 0)
        {
            for (int index = 0; index < _sortedCandidateTargets.Count; index++)
            {
                // The ray may hit a player other than the candidate; whichever player it hits
                // first is the one tried.
                if (Physics.Raycast(ray.origin, _sortedCandidateTargets[index].direction, out var raycastHit,
                    _lockOnRange, LayerMasks.LayerMask10))
                {
                    TargetType objectLayer = LayerClassifier.GetTargetType(raycastHit.collider.gameObject.layer);
                    if (objectLayer == TargetType.Player)
                    {
                        Transform target = raycastHit.collider.gameObject.transform;
                        int otherMachineId = GetIdFromColliderTransform(target);
                        int targetPhotonId
                            = TargetIdResolver.GetParent(TargetType.Player, otherMachineId);
                        if (!TargetVisibility.IsCloaked(TargetType.Player, targetPhotonId))
                        {
                            TryStartLockOnAttempt(targetPhotonId, otherMachineId, ref raycastHit,
                                ref ray);
                            // Stops at the first uncloaked player hit, even when ConfirmLockable
                            // then rejects it.
                            break;
                        }
                    }
                }
            }
            // The list is reused across ticks and emptied after every search that filled it.
            _sortedCandidateTargets.Clear();
        }
    }

    /// <summary>
    /// True when nodesDB holds a MachineNode for the id whose machine data is not destroyed;
    /// unknown ids give false.
    /// </summary>
    bool LockablesIncludesTarget(int potentialId)
    {
        MachineNode machineNode;
        if (nodesDB.QueryNode<MachineNode>(potentialId, out machineNode))
        {
            return !machineNode.machineData.IsDestroyed();
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Keeps or advances an existing lock. It counts as locked when the ray hits the locked machine
    /// and a cube ray confirms an item. Failing that, the item's world centre must be unobstructed,
    /// inside the cone and within range. A valid lock steps the state and refreshes the hold
    /// window. Otherwise an unobstructed target inside the hold window keeps the lock, and anything
    /// else drops it and returns false.
    /// </summary>
    bool UpdateLockingObject(bool raycastHit, ref RaycastHit hitInfo, ref Ray ray, bool intersectingWithOwnShip)
    {
        bool obstructed = false;
        bool lockedOn = false;

        float cosAngle = 1;
        if (raycastHit && LayerClassifier.GetTargetType(hitInfo.collider.gameObject.layer) == TargetType.Player)
        {
            int targetId = GetIdFromColliderTransform(hitInfo.collider.gameObject.transform);
            InventoryItem lockedTarget;
            if (targetId == _lockOnTargetMachineId &&
                ConfirmLockable(ref hitInfo, ref ray, targetId, out lockedTarget))
            {
                _target = lockedTarget;
                _rigidBody = hitInfo.collider.attachedRigidbody;

                lockedOn = true;
            }
        }

        if (!lockedOn)
        {
            Ray r = Camera.main.ScreenPointToRay(_screenCenter);
            Vector3 direction = (CalculateCentreOfMassWorldPosition() - r.origin).normalized;
            cosAngle = Vector3.Dot(r.direction.normalized, direction);

            // Skips the obstruction ray when the target body is on layer index 18. Otherwise any
            // first hit that is not the locked player machine counts as an obstruction.
            if (_rigidBody.gameObject.layer != LayerMasks.LayerIndex18 &&
                Physics.Raycast(r.origin, direction, out var newHit, _lockOnRange, LayerMasks.LayerMask10))
            {
                TargetType layer = LayerClassifier.GetTargetType(newHit.collider.gameObject.layer);
                if (layer == TargetType.Player)
                {
                    int targetId = GetIdFromColliderTransform(newHit.collider.gameObject.transform);
                    if (targetId != _lockOnTargetMachineId)
                    {
                        obstructed = true;
                    }
                }
                else
                {
                    obstructed = true;
                }
            }
        }

        LockOnView.SetAimPoint(_rigidBody.worldCenterOfMass);
        // Compares squared values to avoid a square root; a range of 100 allows a squared distance
        // up to 10000.
        float sqrMagnitude = Vector3.SqrMagnitude(_rigidBody.worldCenterOfMass - ray.origin);

        if (lockedOn ||
            (!obstructed && cosAngle > _lockOnConeAngle && sqrMagnitude <= _lockOnRange * _lockOnRange))
        {
            if (!intersectingWithOwnShip)
            {
                // Each step waits half the lock time. With a lockTime of 1.0, the state goes from
                // 1 to 2 after 0.5 s and reaches 3 after another 0.5 s, so a full lock takes about
                // lockTime.
                if (_lockOnState < LockOnSuccess && Time.time > _stateProgressTimer)
                {
                    _stateProgressTimer = Time.time + (_lockTime / 2);
                    _lockOnState++;
                    LockOnView.SetLockState(_lockOnState);
                    DispatchLockOn(false);
                }

                // While the lock stays at success, the release deadline keeps moving to now plus
                // fullLockReleaseTime. An unobstructed target that briefly leaves the cone within
                // that window keeps the lock.
                if (_lockOnState == LockOnSuccess)
                {
                    _lockOnRemainingTime = Time.time + _lockOnHoldReleaseDuration;
                }

                return true;
            }
        }

        if (!obstructed && Time.time < _lockOnRemainingTime)
        {
            return true;
        }

        DisengageLockOn();
        return false;
    }

    /// <summary>
    /// Starts a lock only when a cube ray confirms an item on the machine. It stores the ids, body
    /// and item, sets Locking and arms the first half-lock-time step.
    /// </summary>
    void TryStartLockOnAttempt(int targetPhotonId, int targetId, ref RaycastHit hitInfo, ref Ray ray)
    {
        if (ConfirmLockable(ref hitInfo, ref ray, targetId, out InventoryItem target))
        {
            _target = target;
            _lockOnTargetPhotonId = targetPhotonId;
            _lockOnTargetMachineId = targetId;
            _rigidBody = hitInfo.collider.attachedRigidbody;
            _stateProgressTimer = Time.time + (_lockTime / 2);

            _lockOnTargetAcquired = true;
            _lockOnState = LockOnLocking;
            DispatchLockOn(false);
            LockOnView.SetAimPoint(CalculateCentreOfMassWorldPosition());
            LockOnView.SetLockState(_lockOnState);
        }
    }

    /// <summary>
    /// Resets to idle and broadcasts it. The parent id and item are left unchanged, so the idle
    /// notification names the last target.
    /// </summary>
    void DisengageLockOn()
    {
        _lockOnTargetAcquired = _lockOnCanPurge = false;
        _lockOnState = LockOnIdle;
        _lockOnTargetMachineId = -1;
        LockOnView.SetLockState(_lockOnState);
        DispatchLockOn(false);
    }

    /// <summary>
    /// The notification command runs on forced calls, for weapons set to notify the target, and on
    /// every success or idle state. The local observable receives every call, so intermediate
    /// locking steps stay local unless notifyTargetOfLock is set.
    /// </summary>
    void DispatchLockOn(bool forceNotify)
    {
        if (forceNotify || _lockOnNotifyTarget || _lockOnState == LockOnSuccess || _lockOnState == LockOnIdle)
        {
            var lockStateChanged
                = new LockStateChangedCommand(_machineId, _lockOnTargetPhotonId, _lockOnState, _target.cubeGridPosition, _currentItemCategory);
            _lockOnNotificationCommand.Inject(lockStateChanged);
            _lockOnNotificationCommand.Execute();
        }

        var dispatchParams = new LockOnData(_machineId, _lockOnTargetPhotonId, _lockOnTargetMachineId,
            _lockOnState == LockOnSuccess, _target.cubeGridPosition);

        _lockOnStateObservable.Dispatch(ref dispatchParams);
    }

    /// <summary>
    /// Reacts only to the local player's id once owned nodes exist. It drops any lock and records
    /// the item. For rocket launchers and seekers, it copies the matching node's lock parameters
    /// and arms targeting, and other categories disarm it. If no node matches the descriptor, the
    /// previous parameters and ready flag stay as they were.
    /// </summary>
    void HandleEquippedItemChange(int machineId, ItemDescriptor itemDescriptor)
    {
        if (machineId == _photonId && _lockOnNodes.Count > 0)
        {
            _lockOnTargetAcquired = _lockOnCanPurge = false;
            if (_lockOnState > LockOnIdle)
            {
                DisengageLockOn();
            }

            _currentItemDescriptor = itemDescriptor;
            _currentItemCategory = itemDescriptor.itemCategory;
            if (_currentItemCategory == ItemCategory.RocketLauncher || _currentItemCategory == ItemCategory.Seeker)
            {
                List<LockOnTargetNode> list;
                if (_itemDescriptorToNodeMap.TryGetValue(itemDescriptor, out list))
                {
                    // Parameters come from the first node registered for the descriptor; Remove
                    // deletes empty lists, so index 0 exists here.
                    LockOnTargetNode lockOnNode = list[0];
                    ILockOnTargetingParametersComponent lockOn = lockOnNode.lockOn;
                    _lockOnRange = lockOnNode.range.maxRange;
                    _lockTime = lockOn.lockTime;
                    _lockOnChangeTargetTime = lockOn.changeLockTime;
                    _lockOnConeAngle = lockOn.lockOnConeDot;
                    _lockOnHoldReleaseDuration = lockOn.fullLockReleaseTime;
                    _lockOnIsLoose = lockOn.isLooseLock;
                    _lockOnNotifyTarget = lockOn.notifyTargetOfLock;
                    _lockOnReady = true;
                }
            }
            else
            {
                _lockOnReady = false;
            }
        }
    }

    /// <summary>
    /// Resolves the collider's root object and looks up its player id in EntityLookup.
    /// </summary>
    int GetIdFromColliderTransform(Transform container)
    {
        GameObject root = GameObjectResolver.GetRootGameObject(container);
        return EntityLookup.GetId(TargetType.Player, root);
    }

    /// <summary>
    /// Refills the shared raycast args each call and casts a cube ray along the given ray against
    /// the machine's rigidbody, keeping at most one hit. On a hit, the owner of the struck cube
    /// becomes the lockable item.
    /// </summary>
    bool ConfirmLockable(ref RaycastHit raycastHit, ref Ray ray, int targetMachineId, out InventoryItem lockable)
    {
        BadgeEventSource targetMachine = TargetLocator.Get(TargetType.Player, targetMachineId);
        Rigidbody rigidBody = RigidbodyLookup.GetRigidbody(TargetType.Player, targetMachineId);
        _raycastArgs.Initialize(raycastHit.point,
            rigidBody,
            ray.origin,
            ray.direction,
            _lockOnRange,
            targetMachine,
            TargetType.Player,
            default(Byte3?));

        HitResult[] hitInfo = new HitResult[1];
        int hitCount
            = CubeRaycaster.CastCubeRay(_raycastArgs, hitInfo);

        if (hitCount > 0)
        {
            lockable = targetMachine.GetCube(hitInfo[0].cellHit.Cell)
                .GetOwner();
            return true;
        }
        lockable = null;
        return false;
    }

    /// <summary>
    /// Converts the item's grid position to a local offset, rotates it by the body's rotation and
    /// adds the body position, giving the item's world centre.
    /// </summary>
    Vector3 CalculateCentreOfMassWorldPosition()
    {
        Vector3 position = _rigidBody.position + (_rigidBody.rotation * AimMath.GridToWorldCenter(_target.cubeGridPosition, TargetType.Player));
        return position;
    }

    public IEngineNodeDB nodesDB { private get; set; }

    /// <summary>
    /// Cone search entry: the direction from the camera to a candidate's centre of mass and its dot
    /// with the view ray.
    /// </summary>
    struct ConeCandidate
    {
        public Vector3 direction;
        public float dot;

        public ConeCandidate(Vector3 direction, float dot)
        {
            this.direction = direction;
            this.dot = dot;
        }
    }

    int _machineId;
    ItemCategory _currentItemCategory;
    int _photonId;
    bool _lockOnReady;
    int _lockOnState;
    int _lockOnTargetPhotonId;
    /// <summary>
    /// -1 means no target machine; reselection in UpdateLockOn requires 0 or more.
    /// </summary>
    int _lockOnTargetMachineId = -1;
    InventoryItem _target;
    Rigidbody _rigidBody;
    float _lockOnRange;
    float _lockTime;
    float _lockOnChangeTargetTime;
    float _lockOnHoldReleaseDuration;
    bool _lockOnIsLoose;
    bool _lockOnNotifyTarget;
    /// <summary>
    /// Holds lockOnConeDot, a cosine threshold compared against dot products.
    /// </summary>
    float _lockOnConeAngle;
    bool _lockOnTargetAcquired;
    float _stateProgressTimer;
    /// <summary>
    /// Time until which a full lock survives without a confirmed hit.
    /// </summary>
    float _lockOnRemainingTime;
    int _lockOnPurgingId;
    bool _lockOnCanPurge;
    float _lockOnPurgeTimer;
    Vector3 _screenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
    Dictionary<int, LockOnTargetNode> _lockOnNodes;
    CubeRaycaster.RaycastArgs _raycastArgs = new CubeRaycaster.RaycastArgs();
    Dictionary<ItemDescriptor, List<LockOnTargetNode>> _itemDescriptorToNodeMap = new Dictionary<ItemDescriptor, List<LockOnTargetNode>>(24);
    FasterList<ConeCandidate> _sortedCandidateTargets = new FasterList<ConeCandidate>(12);
    bool _playerReadyForLockOnTargeting;
    bool _weaponFired;
    LockOnNotificationCommand _lockOnNotificationCommand;
    ItemDescriptor _currentItemDescriptor;
    LockOnStateObservable _lockOnStateObservable;
    ItemUnequippedObservable _itemUnequippedObservable;
    ItemObserver _itemObserver;
    TargetDestroyedObservable _targetDestroyedObservable;
    WeaponFiredObserver _weaponFiredObserver;
}
