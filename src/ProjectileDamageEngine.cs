using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

abstract class ProjectileDamageEngine<TProjectileNode> : SingleNodeEngine<TProjectileNode>, IDependencyInjectable where TProjectileNode : class, INode
{
    [Inject]
    internal MachineRegistry MachineRegistry { private get; set; }

    [Inject]
    internal TargetRigidbodyRegistry RigidbodyRegistry { private get; set; }

    [Inject]
    internal GameObjectMap TargetMap { private get; set; }

    [Inject]
    internal ParentChildIndex ParentIndex { private get; set; }

    [Inject]
    internal ITargetRegistry TeamRelations { private get; set; }

    [Inject]
    internal HitAccumulator DamageCalculator { private get; set; }

    [Inject]
    internal CommandBuilder CommandFactory { private get; set; }

    [Inject]
    internal ElapsedTimer Clock { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        _fireAtPlayerCommand = CommandFactory.Build<FireWeaponAtPlayerCommand>();
    }

    protected void Subscribe(IHitSomethingComponent hitSomething)
    {
        hitSomething.hitEnemy.subscribers += OnHitEnemy;
        hitSomething.hitShield.subscribers += OnHitEnemy;
    }

    protected void Unsubscribe(IHitSomethingComponent hitSomething)
    {
        hitSomething.hitEnemy.subscribers -= OnHitEnemy;
        hitSomething.hitShield.subscribers -= OnHitEnemy;
    }

    void OnHitEnemy(IHitSomethingComponent hitSomethingComponent, HitInfo hit)
    {
        Component projectile = hitSomethingComponent as Component;
        if (projectile == null || hit.targetType != TargetType.Player)
        {
            return;
        }

        IProjectileOwnerComponent owner = projectile.GetComponent<IProjectileOwnerComponent>();
        IProjectileDamageStatsComponent damageStats = projectile.GetComponent<IProjectileDamageStatsComponent>();
        if (owner == null || damageStats == null || !owner.reportDamage)
        {
            return;
        }

        ProjectileHitResolver.HitQuery query = new ProjectileHitResolver.HitQuery
        {
            origin = hit.hitPos,
            radius = TargetRadiusTable.RadiusByTarget[TargetType.Player].Radius
        };
        ProjectileHitResolver.HitContext context = new ProjectileHitResolver.HitContext
        {
            registry = TargetMap,
            rigidbodies = RigidbodyRegistry,
            machines = MachineRegistry
        };
        ProjectileHitResolver.HitResultSet resultSet = ProjectileHitResolver.Resolve(ref query, ref context);

        int targetId = -1;
        ProjectileHitResolver.HitEntry nearest = default(ProjectileHitResolver.HitEntry);
        foreach (KeyValuePair<int, ProjectileHitResolver.HitEntry> entry in resultSet.nearestHits)
        {
            int machineId = ParentIndex.GetParent(TargetType.Player, entry.Key);
            bool sameTeam = TeamRelations.GetTargetTeam(TargetType.Player, machineId) == owner.ownerTeam;
            if (!sameTeam && (targetId < 0 || entry.Value.sqrDistance < nearest.sqrDistance))
            {
                targetId = entry.Key;
                nearest = entry.Value;
            }
        }

        if (targetId >= 0)
        {
            ApplyDamage(targetId, nearest.hitTarget, damageStats, owner, hit, projectile.transform);
        }
    }

    void ApplyDamage(int targetId, InventoryItem hitItem, IProjectileDamageStatsComponent damageStats, IProjectileOwnerComponent owner, HitInfo hit, Transform projectile)
    {
        BadgeEventSource machine = MachineRegistry.Get(TargetType.Player, targetId);
        Rigidbody rigidbody = RigidbodyRegistry.GetRigidbody(TargetType.Player, targetId);

        int damage = Mathf.CeilToInt(damageStats.damage * damageStats.overclockBoost * damageStats.damageBuff);
        Dictionary<InventoryItem, int> damageByItem = DamageCalculator.adym(hitItem, damage, damageStats, machine, rigidbody, TargetType.Player);

        _healthChanges.Clear();
        DamageCalculator.adyp(targetId, damageByItem, ref _healthChanges, TargetType.Player, machine);
        if (_healthChanges.Count == 0)
        {
            return;
        }

        Vector3 nodePosition = AimMath.GetNodeWorldPosition(_healthChanges[0].hitCell, rigidbody, TargetType.Player);
        _snapshot.SetPlacement(projectile.position, hit.hitPos, hit.hitPos - nodePosition, projectile.forward, owner.machineId, hit.itemDescriptor, _healthChanges, Clock.ElapsedSeconds());
        _fireAtPlayerCommand.Inject(_snapshot).Execute();
    }

    FireWeaponAtPlayerCommand _fireAtPlayerCommand;
    List<RayHitInfo> _healthChanges = new List<RayHitInfo>();
    readonly PlacedItemSnapshot _snapshot = new PlacedItemSnapshot();
}
