/*
 * Checks hits for ion distorter projectiles and turns them into effect events and damage messages.
 * Each added projectile is stored by ID, and its collision check event is routed to
 * CheckCollision. For projectiles that report damage, IonDamage scans one ray per listed direction
 * from the projectile's position up to its maximum range. ProcessHit turns each hit into ripple or
 * effect dispatches and fills the shared hit lists. Afterwards, enemy hits owned locally go out
 * through the weapon damage component, and every recorded hit point goes out in one fire-miss
 * command. The hit lists, _hitEnemies and _hitEnemy hold state for a single check and are cleared
 * when it ends.
 */
using System.Collections.Generic;
using Simulation;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

sealed class IonDistorterProjectileEngine : SingleNodeEngine<IonDistorterProjectileNode>, IDependencyInjectable
{
    /// <summary>
    /// Set after the first hit on a non-machine target other than the environment, so later such
    /// hits in the same check send effects with doDamage false.
    /// </summary>
    bool _hitEnemy;
    FireMissCommand _damageCommand;
    /// <summary>
    /// Projectiles by node ID; Dictionary.Add throws if an ID is added twice without a removal in
    /// between.
    /// </summary>
    Dictionary<int, IonDistorterProjectileNode> _projectileView = new Dictionary<int, IonDistorterProjectileNode>(50);
    /// <summary>
    /// Hit results on enemy machines from locally owned projectiles, copied to the weapon damage
    /// component at the end of a check.
    /// </summary>
    FasterList<HitResult> hitInfos = new FasterList<HitResult>(20);
    /// <summary>
    /// Parallel lists that SendEnvironmentalSounds fills together, so index i in each describes the
    /// same hit; they are passed whole to the fire-miss command.
    /// </summary>
    public FasterList<Vector3> hitPoints = new FasterList<Vector3>(20);
    public FasterList<Vector3> hitNormals = new FasterList<Vector3>(20);
    public FasterList<bool> selfHitFlags = new FasterList<bool>(20);
    public FasterList<bool> hitFlags = new FasterList<bool>(20);
    public FasterList<TargetType> hitTargetTypes = new FasterList<TargetType>(20);
    /// <summary>
    /// Machine IDs already hit during the current check; only the first hit on each machine is
    /// flagged as first.
    /// </summary>
    HashSet<int> _hitEnemies = new HashSet<int>();
    /// <summary>
    /// Reused for every fire-miss command, so no new data object is made per check.
    /// </summary>
    WeaponFireData _weaponFireData = new WeaponFireData();

    public void OnDependenciesInjected()
    {
        // Built once and reused for every check.
        _damageCommand = ContainerResolver.Build<FireMissCommand>();
    }

    [Inject] internal GameObjectMap HitTargetRepository { private get; set; }
    [Inject] internal ParentChildIndex TargetLookupService { private get; set; }
    [Inject] internal ITargetRegistry TargetRegistry { private get; set; }
    [Inject] internal MachineRegistry MachineRegistry { private get; set; }
    [Inject] internal CommandBuilder ContainerResolver { get; private set; }
    [Inject] internal ElapsedTimer DamageSettings { get; private set; }

    protected override void Add(IonDistorterProjectileNode ionDistorterProjectileNode)
    {
        _projectileView.Add(ionDistorterProjectileNode.ID, ionDistorterProjectileNode);

        ionDistorterProjectileNode.collisionComponent.checkCollision.subscribers +=
            CheckCollision;
    }

    /// <summary>
    /// Unsubscribes the same handler that Add attached, so a removed projectile no longer reaches
    /// CheckCollision.
    /// </summary>
    protected override void Remove(IonDistorterProjectileNode ionDistorterProjectileNode)
    {
        _projectileView.Remove(ionDistorterProjectileNode.ID);
        ionDistorterProjectileNode.collisionComponent.checkCollision.subscribers -=
            CheckCollision;
    }

    void CheckCollision(IIonDistorterCollisonComponent collisionComponent, int nodeID)
    {
        IonDistorterProjectileNode ionDistorterProjectileNode;

        // Does nothing for unknown IDs or for projectiles whose owner does not report damage.
        // Otherwise it applies damage, then resets the per-check hit state.
        if (_projectileView.TryGetValue(nodeID, out ionDistorterProjectileNode) &&
            ionDistorterProjectileNode.projectileOwnerComponent.reportDamage)
        {
            IonDamage(ionDistorterProjectileNode);
            _hitEnemies.Clear();
            _hitEnemy = false;
        }
    }

    void IonDamage(IonDistorterProjectileNode ionDistorterProjectileNode)
    {
        var nodeID = ionDistorterProjectileNode.ID;

        var maxRange = ionDistorterProjectileNode.projectileRangeComponent.maxRange;
        var position = ionDistorterProjectileNode.transformComponent.T.position;

        // One HitResult and one ray are reused for all directions; only the direction changes
        // between scans.
        HitResult hitResult = new HitResult();

        var shootingRay = new HitScanner.ScanRay
            {
                Origin = position,
                Range = maxRange
            };

        // Built once per check; its owner ID comes from the local target ID, and it is marked as a
        // non-primary pass.
        var scanContext = new HitScanner.ScanContext
            {
                DamageProfiles = MachineRegistry,
                EntityLookup = HitTargetRepository,
                MachineRegistry = TargetLookupService,
                TeamRelations = TargetRegistry,
                OwnerMachineId = TargetRegistry.GetLocalTargetId(),
                IsPrimaryPass = false,
                ShieldTag = StringResolver.ResolveString(1518508474)
            };

        var collisionComponentprojectileDirections =
            ionDistorterProjectileNode.collisionComponent.projectileDirections;

        for (var i = 0; i < collisionComponentprojectileDirections.Count; i++)
        {
            shootingRay.Direction = collisionComponentprojectileDirections[i];
            
            var hit = HitScanner.Scan(
                ref shootingRay, ref scanContext, ref hitResult);
            
            if (hit)
                ProcessHit(ionDistorterProjectileNode, hitResult);
        }

        // Hit results are dispatched only when there is at least one, and the list is cleared
        // right after.
        if (hitInfos.Count > 0)
        {
            var weaponDamageComponent = ionDistorterProjectileNode.weaponDamageComponent;

            weaponDamageComponent.hitResults = hitInfos.ToArray();
            weaponDamageComponent.numHits = hitInfos.Count;
            weaponDamageComponent.weaponDamage.Dispatch(ref nodeID);

            hitInfos.Clear();
        }

        // Runs even with no hits, and then sends a command whose count is zero.
        ApplyAoeDamage(ionDistorterProjectileNode);
        ClearVfxLists();
    }

    /// <summary>
    /// Machine targets get a first flag per machine ID. A hit that is not on an ally, self or own
    /// base sends a ripple with the shield state of the struck cell. That hit sends no effect
    /// message and adds no sound entry, so it is missing from the fire-miss lists. Other machine
    /// hits, and all non-machine hits, send an effect message and add a sound entry. Example: three
    /// rays that hit machines 7, 7 and 9 give first flags true, false and true.
    /// </summary>
    void ProcessHit(IonDistorterProjectileNode ionDistorterProjectileNode, HitResult hitResult)
    {
        var showRipple = true;
        var hitRotation = Quaternion.LookRotation(hitResult.normal);
        var targetType = hitResult.targetType;
        if (LayerClassifier.IsMachineTarget(targetType))
        {
            var first = true;
            var targetMachineId = hitResult.hitTargetMachineId;
            if (_hitEnemies.Contains(targetMachineId))
                first = false;
            else
                _hitEnemies.Add(targetMachineId);

            var entityID = TargetLookupService.GetParent(targetType, hitResult.hitTargetMachineId);

            var isEnemy = TargetRegistry.IsLocalPlayer(targetType, entityID);
            var ownerIsEnemy = TargetRegistry.IsLocalPlayer(TargetType.Player, ionDistorterProjectileNode.projectileOwnerComponent.ownerId);

            if (!hitResult.hitAlly && !hitResult.hitSelf && !hitResult.hitOwnBase)
            {
                showRipple = false;

                InventoryItem shieldItem = null;
                var targetMachine = MachineRegistry.Get(targetType, hitResult.hitTargetMachineId);
                // The shield item is the inventory item at the struck cell of the target machine,
                // and it may be null.
                shieldItem = ShotKeyFactory.GetItemAtCell(hitResult.cellHit.Cell, targetMachine);

                var shieldActive = IsShieldActive(shieldItem);

                SendRipple(hitResult.hitPoint, hitRotation, shieldActive, hitResult.hitSelf,
                    targetType,
                    ionDistorterProjectileNode, isEnemy, ownerIsEnemy, first);

                if (ionDistorterProjectileNode.projectileOwnerComponent.ownedByMe)
                    hitInfos.Add(hitResult);
            }

            if (showRipple)
            {
                SendVFXMessage(ref hitResult, hitRotation, targetType, ionDistorterProjectileNode, first);
                SendEnvironmentalSounds(hitResult, targetType);
            }
        }
        else
        {
            // Environment hits always pass doDamage true; other non-machine hits pass it only for
            // the first one in this check.
            if (targetType == TargetType.Environment)
            {                    
                SendVFXMessage(ref hitResult, hitRotation, targetType, ionDistorterProjectileNode, true);
            }
            else
            {
                SendVFXMessage(ref hitResult, hitRotation, targetType, ionDistorterProjectileNode, !_hitEnemy);
                _hitEnemy = true;
            }

            SendEnvironmentalSounds(hitResult, targetType);
        }
    }

    void SendEnvironmentalSounds(HitResult hitResult, TargetType targetType)
    {
        hitPoints.Add(hitResult.hitPoint);
        hitNormals.Add(hitResult.normal);
        hitFlags.Add(true);
        // Marks hits on self, own base or an ally; hitFlags is always true for entries added here.
        selfHitFlags.Add(hitResult.hitSelf || hitResult.hitOwnBase ||hitResult.hitAlly);
        hitTargetTypes.Add(targetType);
    }
    
    void ClearVfxLists()
    {
        hitPoints.Clear();
        hitNormals.Clear();
        hitFlags.Clear();
        selfHitFlags.Clear();
        hitTargetTypes.Clear();
    }
    
    void ApplyAoeDamage(IonDistorterProjectileNode ionDistorterProjectileNode)
    {
        //sending one big message for all the hits
        _weaponFireData.Set(hitPoints.Count,  ionDistorterProjectileNode.projectileOwnerComponent.machineId, 
                                        ionDistorterProjectileNode.itemDescriptorComponent.itemDescriptor,
                                        hitPoints, hitNormals, selfHitFlags, hitFlags, 
                                        DamageSettings.ElapsedSeconds(), hitTargetTypes);
        _damageCommand.Inject(_weaponFireData).Execute();
    }

    static bool IsShieldActive(InventoryItem item)
    {
        // A missing item counts as no shield; any positive shieldAmount counts as active.
        if (item != null && item.shieldAmount > 0)
            return true;

        return false;
    }

    static void SendRipple(Vector3 position, Quaternion rotation, bool shield, bool selfHit, TargetType targetType,
                           ProjectileNode projectileNode, bool isEnemy, bool ownerIsEnemy, bool doDamage)
    {
        var hitInfo = new HitInfo(targetType, projectileNode.itemDescriptorComponent.itemDescriptor, 
                            projectileNode.projectileOwnerComponent.isEnemy, true,
                            selfHit, position, rotation, Vector3.up, shield, 
                            isEnemy, ownerIsEnemy, false, null, doDamage, false);
        
        var hitSomethingComponent = projectileNode.hitSomethingComponent;
        // Player hits go to hitShield or hitEnemy depending on the shield, and team base or fusion
        // tower hits go to hitProtonium. Other target types dispatch nothing.
        switch (targetType)
        {
            case TargetType.Player:
                if (shield)
                    hitSomethingComponent.hitShield.Dispatch(ref hitInfo);
                else
                    hitSomethingComponent.hitEnemy.Dispatch(ref hitInfo);
                break;
            case TargetType.TeamBase:
            case TargetType.FusionTower:
                hitSomethingComponent.hitProtonium.Dispatch(ref hitInfo);
                break;
        }
    }

    void SendVFXMessage(
        ref HitResult hitResult, Quaternion rotation, TargetType targetType, ProjectileNode projectile,
        bool doDamage)
    {
        var hitInfo = new HitInfo(targetType, projectile.itemDescriptorComponent.itemDescriptor, 
                            projectile.projectileOwnerComponent.isEnemy, true,
                            false, hitResult.hitPoint, rotation, Vector3.up, false, 
                            false, false, false, null, doDamage, false);
        
        var hitSomethingComponent = projectile.hitSomethingComponent;
        // Player hits dispatch hitSelf only for self, ally or own-base hits, and base or tower
        // hits only for own base. Fusion shield and environment hits always dispatch their own
        // event; other types dispatch nothing.
        switch (targetType)
        {
            case TargetType.Player:
                if (hitResult.hitSelf || hitResult.hitAlly || hitResult.hitOwnBase)
                    hitSomethingComponent.hitSelf.Dispatch(ref hitInfo);
                break;
            case TargetType.TeamBase:
            case TargetType.FusionTower:
                if (hitResult.hitOwnBase)
                    hitSomethingComponent.hitSelf.Dispatch(ref hitInfo);
                break;
            case TargetType.FusionShield:
                 hitSomethingComponent.hitFusionShield.Dispatch(ref hitInfo);
                break;
            case TargetType.Environment:
                hitSomethingComponent.hitEnvironment.Dispatch(ref hitInfo);
                break;
        }
    }
}
