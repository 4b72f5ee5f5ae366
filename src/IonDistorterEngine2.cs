using System.Collections.Generic;
using UnityEngine;
using Svelto.ES;
using Svelto.IoC;
using Simulation;

sealed class IonDistorterEngine2 : SingleNodeEngine<IonDistorterProjectileNode>, IDependencyInjectable, IQueryableNodeEngine
{
    [Inject]
    internal TargetRigidbodyRegistry RigidbodyLookup { private get; set; }

    [Inject]
    internal MachineRegistry Targets { private get; set; }

    [Inject]
    internal HitAccumulator HitCalculator { private get; set; }

    [Inject]
    internal CommandBuilder Builder { get; private set; }

    [Inject]
    internal ElapsedTimer ProjectileConfigs { get; private set; }

    public IEngineNodeDB nodesDB { set { _nodesDB = value; } }

    public void OnDependenciesInjected()
    {
        _explosionsForPlayers = Builder.Build<FireWeaponAtPlayerCommand>();
        _explosionsForBasePlates = Builder.Build<TeamBaseHitEngine>();
        _explosionsForFusionTower = Builder.Build<FireWeaponAtTowerCommand>();
    }

    protected override void Add(IonDistorterProjectileNode item)
    {
        item.weaponDamageComponent.weaponDamage.subscribers += OnExplosionDamage;
    }

    protected override void Remove(IonDistorterProjectileNode item)
    {
        item.weaponDamageComponent.weaponDamage.subscribers -= OnExplosionDamage;
    }

    void OnExplosionDamage(IWeaponDamageComponent damageComponent, int ownerId)
    {
        IonDistorterProjectileNode projectileEntity;
        if (entitiesDB.QueryNode<IonDistorterProjectileNode>(ownerId, out projectileEntity))
        {
            if (!projectileEntity.projectileOwnerComponent.ownedByMe)
                return;

            Vector3 originPointRayCast = projectileEntity.transformComponent.T.position;

            HitResult[] results = damageComponent.hitResults;
            for (int i = 0; i < damageComponent.numHits; ++i)
            {
                HitResult hitResult = results[i];
                HandleMachineHit(projectileEntity, originPointRayCast, hitResult);
            }

            ApplyExplosion(projectileEntity);

            _dicCLInfo.Clear();
            _infoExplosion.Clear();
        }
    }

    void ApplyExplosion(IonDistorterProjectileNode projectileEntity)
    {
        using (var enumerator = _dicCLInfo.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var keyValuePair = enumerator.Current;
                var cluster = keyValuePair.Value;
                var playerId = keyValuePair.Key;
                
                var itExplosionInfo = _infoExplosion[playerId];
                if (cluster.Count > 0)
                {
                    _explosionsForcesToApply.Clear();

                    HitCalculator.AddClusteredForces(playerId, cluster, ref _explosionsForcesToApply, itExplosionInfo.targetType, itExplosionInfo.machine);
                    var consistentNormal = AimMath.GetNodeWorldPosition(_explosionsForcesToApply[0].hitNormal, itExplosionInfo.rigidbody, itExplosionInfo.targetType);
                    var consistentWorldPosition = itExplosionInfo.hitPoint - consistentNormal;

                    if (_explosionsForcesToApply.Count > 0)
                    {
                        _explosionData.SetPlacement(projectileEntity.transformComponent.T.position, itExplosionInfo.hitPoint, consistentWorldPosition, itExplosionInfo.hitNormal, projectileEntity.projectileOwnerComponent.machineId, projectileEntity.itemDescriptorComponent.itemDescriptor, _explosionsForcesToApply, ProjectileConfigs.ElapsedSeconds());

                        ApplyExplosionToRigidBodies(itExplosionInfo.targetType, _explosionData);
                    }
                }
            }
        }
    }

    void HandleMachineHit(IonDistorterProjectileNode projectileEntity, Vector3 position, HitResult hitResult)
    {
        var targetType = hitResult.targetType;
        var entityID = hitResult.hitTargetMachineId;

        var damageTotal = Mathf.CeilToInt((projectileEntity.projectileDamageStats.damageBuff * projectileEntity.projectileDamageStats.damage * projectileEntity.projectileDamageStats.overclockBoost) / projectileEntity.coneComponent.numOfRaycasts);

        if (Targets.Contains(hitResult.targetType, entityID))
        {
            BadgeEventSource me = Targets.Get(hitResult.targetType, entityID);
            InventoryItem hitItem = ShotKeyFactory.GetHitItem(hitResult.cellHit.Cell, me);

            Dictionary<InventoryItem, int> dicCL;
            if (!_dicCLInfo.TryGetValue(entityID, out dicCL))
            {
                dicCL = new Dictionary<InventoryItem, int>();
                _dicCLInfo.Add(entityID, dicCL);

                Vector3 worldCLPos = hitResult.hitPoint;
                Vector3 worldCLNormal = hitResult.normal;
                Rigidbody targetRB = RigidbodyLookup.GetRigidbody(targetType, entityID);
                _infoExplosion.Add(entityID, new HitTargetInfo(targetType, worldCLPos, worldCLNormal, targetRB, me));
            }

            HitCalculator.AddClusteredExplosion(hitItem, damageTotal, projectileEntity.projectileDamageStats, me, ref dicCL, targetType);
        }
    }

    void ApplyExplosionToRigidBodies(TargetType targetType, PlacedItemSnapshot explosionData)
    {
        if (targetType == TargetType.Player)
        {
            _explosionsForPlayers.Inject(explosionData).Execute();
        }
        else if (targetType == TargetType.TeamBase)
        {
            _explosionsForBasePlates.Inject(explosionData).Execute();
        }
        else if (targetType == TargetType.FusionTower)
        {
            _explosionsForFusionTower.Inject(explosionData).Execute();
        }
    }

    private IEngineNodeDB entitiesDB { get { return _nodesDB; } }

    private IEngineNodeDB _nodesDB;

    private Dictionary<int, Dictionary<InventoryItem, int>> _dicCLInfo = new Dictionary<int, Dictionary<InventoryItem, int>>();
    private List<RayHitInfo> _explosionsForcesToApply = new List<RayHitInfo>();
    private Dictionary<int, HitTargetInfo> _infoExplosion = new Dictionary<int, HitTargetInfo>();
    private PlacedItemSnapshot _explosionData = new PlacedItemSnapshot();
    
    #region Commands

    private FireWeaponAtPlayerCommand _explosionsForPlayers;
    private TeamBaseHitEngine _explosionsForBasePlates;
    private FireWeaponAtTowerCommand _explosionsForFusionTower;

    #endregion
}
