using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

sealed class LaserProjectileDamageEngine : SingleNodeEngine<LaserProjectileNode>, IDependencyInjectable, IQueryableNodeEngine
{
    [Inject]
    internal MachineRegistry MachineRegistry { private get; set; }

    [Inject]
    internal TargetRigidbodyRegistry RigidbodyRegistry { private get; set; }

    [Inject]
    internal HitAccumulator DamageCalculator { private get; set; }

    [Inject]
    internal CommandBuilder CommandFactory { private get; set; }

    [Inject]
    internal ElapsedTimer Clock { private get; set; }

    public IEngineNodeDB nodesDB { set { _nodesDB = value; } }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        _fireAtPlayerCommand = CommandFactory.Build<FireWeaponAtPlayerCommand>();
        _teamBaseHitCommand = CommandFactory.Build<TeamBaseHitEngine>();
        _fireAtTowerCommand = CommandFactory.Build<FireWeaponAtTowerCommand>();
    }

    protected override void Add(LaserProjectileNode node)
    {
        node.weaponDamageComponent.weaponDamage.subscribers += OnWeaponDamage;
    }

    protected override void Remove(LaserProjectileNode node)
    {
        node.weaponDamageComponent.weaponDamage.subscribers -= OnWeaponDamage;
    }

    void OnWeaponDamage(IWeaponDamageComponent damageComponent, int projectileId)
    {
        LaserProjectileNode node;
        if (!_nodesDB.QueryNode(projectileId, out node) || !node.projectileOwnerComponent.reportDamage)
        {
            return;
        }

        HitResult[] hits = damageComponent.hitResults;
        int numHits = Mathf.Min(damageComponent.numHits, hits.Length);
        for (int i = 0; i < numHits; i++)
        {
            ApplyDamage(node, hits[i]);
        }
    }

    void ApplyDamage(LaserProjectileNode node, HitResult hit)
    {
        TargetType targetType = hit.targetType;
        if (hit.hitAlly || hit.hitSelf || hit.hitOwnBase || !LayerClassifier.IsMachineTarget(targetType))
        {
            return;
        }

        Rigidbody rigidbody = RigidbodyRegistry.GetRigidbody(targetType, hit.hitTargetMachineId);
        BadgeEventSource machine = MachineRegistry.Get(targetType, hit.hitTargetMachineId);
        if (rigidbody == null || machine == null)
        {
            return;
        }

        InventoryItem hitItem = ShotKeyFactory.GetItemAtCell(hit.cellHit.Cell, machine);
        if (hitItem == null)
        {
            return;
        }

        IProjectileDamageStatsComponent damageStats = node.projectileDamageStats;
        int damage = Mathf.CeilToInt(damageStats.damage * damageStats.overclockBoost * damageStats.damageBuff);
        Dictionary<InventoryItem, int> damageByItem = DamageCalculator.adym(hitItem, damage, damageStats, machine, rigidbody, targetType);

        _healthChanges.Clear();
        DamageCalculator.adyp(hit.hitTargetMachineId, damageByItem, ref _healthChanges, targetType, machine);
        if (_healthChanges.Count == 0)
        {
            return;
        }

        Transform projectile = node.transformComponent.T;
        Vector3 nodePosition = AimMath.GetNodeWorldPosition(_healthChanges[0].hitCell, rigidbody, targetType);
        _snapshot.SetPlacement(projectile.position, hit.hitPoint, hit.hitPoint - nodePosition, hit.normal, node.projectileOwnerComponent.machineId, node.itemDescriptorComponent.itemDescriptor, _healthChanges, Clock.ElapsedSeconds());

        switch (targetType)
        {
            case TargetType.Player:
                _fireAtPlayerCommand.Inject(_snapshot).Execute();
                break;
            case TargetType.TeamBase:
                _teamBaseHitCommand.Inject(_snapshot).Execute();
                break;
            case TargetType.FusionTower:
                _fireAtTowerCommand.Inject(_snapshot).Execute();
                break;
        }
    }

    IEngineNodeDB _nodesDB;
    FireWeaponAtPlayerCommand _fireAtPlayerCommand;
    TeamBaseHitEngine _teamBaseHitCommand;
    FireWeaponAtTowerCommand _fireAtTowerCommand;
    List<RayHitInfo> _healthChanges = new List<RayHitInfo>();
    readonly PlacedItemSnapshot _snapshot = new PlacedItemSnapshot();
}
