/*
 * Brings a player's machine into the world in stages. StartMechSpawn and StartMechDespawn run the
 * same SpawnMech coroutine through TaskRunner and differ only in whether the local player's
 * rigidbody is frozen for a second. SpawnMech marks the machine spawning, waits until its damaged
 * items are restored, rebuilds the leg handler and, for a living player, calls PlaceSphere and
 * queues a callback. PhysicsTick runs the queued callbacks, which activate the machine, place it
 * on the ground and register it. Freezable components arrive through Add and Remove and are
 * toggled together by SetFrozen.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Fabric;
using log4net;
using Simulation;
using UnityEngine;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker;

sealed class MechPhysicsEngine : IEngine, IPhysicallyTickable
{
    [Inject]
    internal ITargetRegistry NodeSelector { private get; set; }
    [Inject]
    internal ContactRegistry ContactTracker { private get; set; }
    [Inject]
    internal MachineSpawner3 MachineLookup { private get; set; }
    [Inject]
    internal CubeEventsRegistry EventDispatcher { private get; set; }
    [Inject]
    internal ClientRegistry ModelAttacher { private get; set; }
    [Inject]
    internal PlacementRules StateSetter { private get; set; }
    [Inject]
    internal ITargetRegistry StatusLookup { private get; set; }
    [Inject]
    internal IMatchState NameLookup { private get; set; }
    [Inject]
    internal ParentChildIndex IdResolver { private get; set; }
    [Inject]
    internal AliveChecker AliveGate { private get; set; }
    [Inject]
    internal TargetRigidbodyRegistry TransformLookup { private get; set; }
    [Inject]
    internal ColliderLookup LegLookup { private get; set; }

    internal void StartMechSpawn(MechSpawnData update)
    {
        TaskRunner.Instance.Run(SpawnMech(update, true), true);
    }

    internal void StartMechDespawn(MechSpawnData update)
    {
        TaskRunner.Instance.Run(SpawnMech(update, false), true);
    }

    IEnumerator SpawnMech(MechSpawnData update, bool pvelocities)
    {
        var playerID = update.spawnPlayerId;
        var entityInstanceID = IdResolver.GetValue(TargetType.Player, playerID);
        ContactTracker.MarkMachineSpawning(TargetType.Player, entityInstanceID);

        var entityIDs = NodeSelector.TakeDamagedItems(TargetType.Player, entityInstanceID);

        var rigidBody = TransformLookup.GetRigidbody(TargetType.Player, entityInstanceID);

        // Calls RestoreSpawningItems once per frame; the coroutine moves on only when the list
        // from TakeDamagedItems is empty.
        while (entityIDs.Count > 0)
        {
            ContactTracker.RestoreSpawningItems(entityIDs, TargetType.Player, entityInstanceID);
            yield return null;
        }

        // True for the local player; this chooses the height offset, the ground mask and the spawn
        // freeze, and it skips model registration.
        var hasAI = StatusLookup.IsLocalPlayer(TargetType.Player, playerID);

        var machineHandler = LegLookup.adfc(TargetType.Player, entityInstanceID);
        var machineController = LegLookup.adff(TargetType.Player, entityInstanceID);

        // The local player gets 1.5, and others get 4 whether or not aim is locked. The ground
        // mask has three cases: local player, aim locked, and otherwise.
        float heightOffset = hasAI ? 1.5f : GameModeProvider.IsAimLocked() ? 4f : 4f;
        int groundMask = hasAI ? LayerMasks.LayerIndex02 : GameModeProvider.IsAimLocked() ? LayerMasks.LayerIndex04 : LayerMasks.LayerIndex06;
        machineHandler.Rebuild(groundMask, heightOffset, rigidBody.transform);

        if (AliveGate.IsPlayerAlive(playerID))
        {
            var spawnData = MachineLookup.GetMachine(entityInstanceID);
            var apperance = StatusLookup.GetTargetTeam(TargetType.Player, playerID);

            if (pvelocities == true && hasAI)
                TaskRunner.Instance.Run(FreezeWhileSpawning(rigidBody, 1), true);

            // Runs later in PhysicsTick, so aliveness is checked again; a player who died in the
            // meantime is not activated or registered.
            System.Action onAllLegsInitialized = () =>
            {
                if (AliveGate.IsPlayerAlive(playerID))
                {
                    spawnData.machineObject.SetActive(true);
                    PlaceOnGround(rigidBody, spawnData, update.spawnPointRotation, update.spawnPointPosition, update.spawnVelocity, update.spawnAngularVelocity);

                    // Only machines of other players are registered with ModelAttacher.
                    if (!hasAI)
                        ModelAttacher.RegisterPlayerMachine(playerID, spawnData.ownerIndex, spawnData.trackedItems);

                    StateSetter.AddLiveTarget(TargetType.Player, playerID);
                    string patheName = NameLookup.GetPlayerNameById(playerID);
                    CubeChangedData spawnedPlayerData =
                        new CubeChangedData(playerID, patheName, apperance, StatusLookup.IsLocalTeam(apperance), spawnData, false);

                    EventDispatcher.RegisterSpawnedTarget(spawnedPlayerData);
                }

            };

            machineController.PlaceSphere(rigidBody.transform, groundMask, machineHandler, spawnData.info.MachineCenter);
            pendingActions.Add(onAllLegsInitialized);
        }
    }

    /// <summary>
    /// Snaps the spawn pose to ground found by a 16 unit ray cast from MachineSize.y above the
    /// spawn point, tilting the rotation to the ground normal; without a hit the given pose is
    /// used.
    /// </summary>
    void PlaceOnGround(Rigidbody rigidBody, MachineContext spawnData, Quaternion rotation, Vector3 position, Vector3 velocity,
        Vector3 angularVelocity)
    {
        MachineInfo machineInfo = spawnData.info;
        Vector3 raycastPosition = position + Vector3.up * machineInfo.MachineSize.y;
        Vector3 centerOfMassLocal = rigidBody.centerOfMass;

        float groundOffset = machineInfo.MachineCenter.y - machineInfo.MachineSize.y * 0.5f;
        float centerOfMassDiff = centerOfMassLocal.y - groundOffset;

        // Sets centerOfMassLocal.y to groundOffset - 0.2. Example: MachineCenter.y 1 and
        // MachineSize.y 2 give groundOffset 0, so the y becomes -0.2 whatever the centre of mass
        // was; placing that point on the ground leaves the machine's bottom 0.2 units above it.
        centerOfMassLocal.y -= 0.2f + centerOfMassDiff;

        // raycast to ground and modify rotation to ground incline
        RaycastHit hit;
        var isRaycasted = Physics.Raycast(raycastPosition, Vector3.down,
                    out hit, 16f, LayerMasks.LayerMask04);

        if (isRaycasted)
        {
            var qw = Quaternion.FromToRotation(Vector3.up, hit.normal);
            rotation = qw * rotation;
            position = hit.point;
        }

        // Offsets the body so the adjusted local point, once rotated, sits at position.
        rigidBody.position = position - rotation * centerOfMassLocal;
        rigidBody.rotation = rotation;
        
        // VelocityChange applies the spawn velocities directly, regardless of mass.
        rigidBody.AddForce(velocity, ForceMode.VelocityChange);
        rigidBody.AddTorque(angularVelocity, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Holds the body kinematic and every freezable component frozen for spwanStunredTime seconds,
    /// counted down by frame time, then releases both.
    /// </summary>
    IEnumerator FreezeWhileSpawning(Rigidbody rigidbody, float spwanStunredTime)
    {
        rigidbody.isKinematic = true;
        SetFrozen(true);

        while ((spwanStunredTime -= Time.deltaTime) > 0)
        {
            yield return null;
        }

        rigidbody.isKinematic = false;
        SetFrozen(false);
    }

    void SetFrozen(bool freezeTire)
    {
        for (int index = 0; index < freezableComponents.Count; index++)
        {
            freezableComponents[index].SetFrozenState(freezeTire);
        }
    }

    /// <summary>
    /// Runs and removes queued spawn callbacks until none are left, including any queued while the
    /// loop runs.
    /// </summary>
    public void PhysicsTick(float deltaSec)
    {
        while (pendingActions.Count > 0)
        {
            pendingActions[0]();
            pendingActions.UnorderredRemoveAt(0);
        }
    }
    
    /// <summary>
    /// Filled by SpawnMech and drained by PhysicsTick.
    /// </summary>
    FasterList<System.Action> pendingActions = new FasterList<System.Action>();
    FasterList<IFreezableComponent> freezableComponents = new FasterList<IFreezableComponent>();

    public System.Type[] AcceptedComponents()
    {
        return new System.Type[]
        {
            typeof(IFreezableComponent)
        };
    }

    /// <summary>
    /// Components are stored as IFreezableComponent, the only type AcceptedComponents names.
    /// </summary>
    public void Add(IComponent obj)
    {
        freezableComponents.Add(obj as IFreezableComponent);
    }

    public void Remove(IComponent obj)
    {
        freezableComponents.UnorderredRemove(obj as IFreezableComponent);
    }
}
