using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

sealed class SplashDamageEngine : INodesEngine, IDependencyInjectable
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

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(PlasmaProjectileNode), typeof(RocketLauncherProjectileNode) };
    }

    public void Add(INode node)
    {
        HitSomething(node).hitEnemySplash.subscribers += OnSplash;
    }

    public void Remove(INode node)
    {
        HitSomething(node).hitEnemySplash.subscribers -= OnSplash;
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

    void OnSplash(IHitSomethingComponent hitSomethingComponent, HitInfo hit)
    {
        Component projectile = hitSomethingComponent as Component;
        if (projectile == null)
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

        int damage = Mathf.CeilToInt(damageStats.damage * damageStats.overclockBoost * damageStats.damageBuff);
        _targets.Clear();
        foreach (KeyValuePair<int, ProjectileHitResolver.HitEntry> entry in resultSet.nearestHits)
        {
            int machineId = ParentIndex.GetParent(TargetType.Player, entry.Key);
            if (TeamRelations.GetTargetTeam(TargetType.Player, machineId) != owner.ownerTeam)
            {
                _targets.Add(new KeyValuePair<int, InventoryItem>(entry.Key, entry.Value.hitTarget));
            }
        }

        for (int i = 0; i < _targets.Count; i++)
        {
            ApplySplash(_targets[i].Key, _targets[i].Value, damage, damageStats, owner, hit, projectile.transform);
        }
    }

    void ApplySplash(int targetId, InventoryItem hitItem, int damage, IProjectileDamageStatsComponent damageStats, IProjectileOwnerComponent owner, HitInfo hit, Transform projectile)
    {
        BadgeEventSource machine = MachineRegistry.Get(TargetType.Player, targetId);
        Rigidbody rigidbody = RigidbodyRegistry.GetRigidbody(TargetType.Player, targetId);

        Dictionary<InventoryItem, int> cluster = null;
        DamageCalculator.AddClusteredExplosion(hitItem, damage, damageStats, machine, ref cluster, TargetType.Player);

        _healthChanges.Clear();
        DamageCalculator.AddClusteredForces(targetId, cluster, ref _healthChanges, TargetType.Player, machine);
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
    readonly List<KeyValuePair<int, InventoryItem>> _targets = new List<KeyValuePair<int, InventoryItem>>();
    readonly PlacedItemSnapshot _snapshot = new PlacedItemSnapshot();
}
