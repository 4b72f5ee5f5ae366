using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

sealed class ProjectileCollisionEngine : INodesEngine, ITickable
{
    [Inject]
    internal GameObjectMap TargetMap { private get; set; }

    [Inject]
    internal ITargetRegistry TeamRelations { private get; set; }

    [Inject]
    internal ParentChildIndex ParentIndex { private get; set; }

    [Inject]
    internal MachineRegistry MachineRegistry { private get; set; }

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(PlasmaProjectileNode), typeof(RocketLauncherProjectileNode) };
    }

    public void Add(INode node)
    {
        IHitSomethingComponent hitSomething = HitSomething(node);
        Component projectile = hitSomething as Component;
        if (projectile != null)
        {
            _projectiles[((NodeWithID)node).ID] = hitSomething;
        }
    }

    public void Remove(INode node)
    {
        _projectiles.Remove(((NodeWithID)node).ID);
    }

    static IHitSomethingComponent HitSomething(INode node)
    {
        PlasmaProjectileNode plasmaNode = node as PlasmaProjectileNode;
        if (plasmaNode != null)
        {
            return plasmaNode.hitSomethingComponent;
        }
        return ((RocketLauncherProjectileNode)node).hitSomethingComponent;
    }

    public void Tick(float deltaSec)
    {
        foreach (IHitSomethingComponent hitSomething in _projectiles.Values)
        {
            MoveAndCollide(hitSomething);
        }
    }

    void MoveAndCollide(IHitSomethingComponent hitSomething)
    {
        Component projectile = (Component)hitSomething;
        if (!projectile.gameObject.activeInHierarchy)
        {
            return;
        }

        IProjectileAliveComponent alive = projectile.GetComponent<IProjectileAliveComponent>();
        IProjectileMovementStatsComponent movement = projectile.GetComponent<IProjectileMovementStatsComponent>();
        IProjectileTimeComponent time = projectile.GetComponent<IProjectileTimeComponent>();
        IProjectileOwnerComponent owner = projectile.GetComponent<IProjectileOwnerComponent>();
        if (alive == null || movement == null || time == null || owner == null || !alive.active)
        {
            return;
        }

        float elapsed = Time.time - time.startTime;
        Vector3 from = projectile.transform.position;
        Vector3 to = movement.startPosition + movement.startVelocity * elapsed;

        IProjectileRangeComponent range = projectile.GetComponent<IProjectileRangeComponent>();
        bool expired = elapsed > time.maxTime || (range != null && (to - movement.startPosition).sqrMagnitude > range.maxRange * range.maxRange);

        HitResult hit = new HitResult();
        if (Scan(from, to, owner, ref hit))
        {
            projectile.transform.position = hit.hitPoint;
            alive.active = false;
            alive.justFired = false;
            ReportHit(hitSomething, owner, hit);
        }
        else if (expired)
        {
            alive.active = false;
            alive.justFired = false;
        }
        else
        {
            projectile.transform.position = to;
        }
    }

    bool Scan(Vector3 from, Vector3 to, IProjectileOwnerComponent owner, ref HitResult hit)
    {
        Vector3 direction = to - from;
        float distance = direction.magnitude;
        if (distance <= 0f)
        {
            return false;
        }

        HitScanner.ScanRay ray = new HitScanner.ScanRay
        {
            Origin = from,
            Direction = direction / distance,
            Range = distance
        };
        HitScanner.ScanContext context = new HitScanner.ScanContext
        {
            EntityLookup = TargetMap,
            TeamRelations = TeamRelations,
            MachineRegistry = ParentIndex,
            DamageProfiles = MachineRegistry,
            ShieldTag = owner.isEnemy ? HitScanner.SecondaryTag : HitScanner.PrimaryTag,
            OwnerMachineId = owner.ownerId,
            IsPrimaryPass = owner.isAi
        };
        return HitScanner.Scan(ref ray, ref context, ref hit);
    }

    void ReportHit(IHitSomethingComponent hitSomething, IProjectileOwnerComponent owner, HitResult hit)
    {
        Component projectile = (Component)hitSomething;
        IItemDescriptorComponent descriptor = projectile.GetComponent<IItemDescriptorComponent>();
        ItemDescriptor itemDescriptor = descriptor != null ? descriptor.itemDescriptor : null;
        TargetType targetType = hit.targetType;
        Quaternion rotation = hit.normal.sqrMagnitude > 0f ? Quaternion.LookRotation(hit.normal) : Quaternion.identity;
        bool ownSide = hit.hitSelf || hit.hitAlly || hit.hitOwnBase;

        bool hitShield = false;
        if (targetType == TargetType.Player && !ownSide)
        {
            BadgeEventSource machine = MachineRegistry.Get(targetType, hit.hitTargetMachineId);
            InventoryItem hitItem = machine != null ? ShotKeyFactory.GetItemAtCell(hit.cellHit.Cell, machine) : null;
            hitShield = hitItem != null && hitItem.shieldAmount > 0;
        }

        HitInfo info = new HitInfo(targetType, itemDescriptor, owner.isEnemy, true, ownSide, hit.hitPoint, rotation, hit.normal, hitShield, owner.ownedByMe, false, false, null, true, false);

        if (ownSide)
        {
            hitSomething.hitSelf.Dispatch(ref info);
            return;
        }

        switch (targetType)
        {
            case TargetType.Player:
                if (hitShield)
                {
                    hitSomething.hitShield.Dispatch(ref info);
                }
                else
                {
                    hitSomething.hitEnemy.Dispatch(ref info);
                }
                break;
            case TargetType.TeamBase:
            case TargetType.FusionTower:
                hitSomething.hitProtonium.Dispatch(ref info);
                break;
            case TargetType.FusionShield:
                hitSomething.hitFusionShield.Dispatch(ref info);
                return;
            default:
                hitSomething.hitEnvironment.Dispatch(ref info);
                break;
        }

        hitSomething.hitEnemySplash.Dispatch(ref info);
    }

    readonly Dictionary<int, IHitSomethingComponent> _projectiles = new Dictionary<int, IHitSomethingComponent>();
}
