/*
 * Scales the protonium damage of locally owned weapons by a multiplier that depends on how many
 * fusion towers a team holds and how much match time remains. Nodes for weapons owned elsewhere
 * are ignored. Tower events trigger an immediate reapply when the local team's count changed. Tick
 * reapplies and reports both teams' multipliers every 3 seconds of accumulated time. Tower counts
 * start at 0 and only tower events refresh them.
 */
using Mothership;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class ProtonivityUpgradeEngine : IEngine, INodesEngine, ITickable, INodeEngine<INode>, ITickableBase, IDependencyInjectable
{
    /// <summary>
    /// Taken from the last locally owned weapon node added; stays 0 until one is added.
    /// </summary>
    private int ownTeam;

    private int ownTowerCount;

    private int enemyTowerCount;

    private float elapsed;

    private GameDataService dataProvider;

    private CubeEventsRegistry eventBus;

    private ITargetRegistry towerStateService;

    private GameTimer clock;

    private ProtonivityObserver protonivityDispatcher;

    private Dictionary<int, WeaponProtonivityUpgradeNode> nodes = new Dictionary<int, WeaponProtonivityUpgradeNode>();

    public ProtonivityUpgradeEngine()
    {
    }

    /// <summary>
    /// Subscribes to health events once injection is done, since EventBus is only set by injection.
    /// </summary>
    void IDependencyInjectable.OnDependenciesInjected()
    {
        this.EventBus.AddListener(new Action<HealthDescriptor>(this.OnTargetEvent));
    }

    [Svelto.IoC.Inject]
    internal GameDataService DataProvider
    {
        private get
        {
            return this.dataProvider;
        }
        set
        {
            this.dataProvider = value;
        }
    }

    [Svelto.IoC.Inject]
    internal CubeEventsRegistry EventBus
    {
        private get
        {
            return this.eventBus;
        }
        set
        {
            this.eventBus = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ITargetRegistry TowerStateService
    {
        private get
        {
            return this.towerStateService;
        }
        set
        {
            this.towerStateService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal GameTimer Clock
    {
        private get
        {
            return this.clock;
        }
        set
        {
            this.clock = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ProtonivityObserver ProtonivityDispatcher
    {
        private get
        {
            return this.protonivityDispatcher;
        }
        set
        {
            this.protonivityDispatcher = value;
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(WeaponProtonivityUpgradeNode)
        };
    }

    public void Add(INode a)
    {
        if (a is WeaponProtonivityUpgradeNode)
        {
            WeaponProtonivityUpgradeNode weaponProtonivityUpgradeNode = a as WeaponProtonivityUpgradeNode;
            if (weaponProtonivityUpgradeNode.ownerComponent.weaponOwnedByMe)
            {
                // Dictionary.Add throws if a node with the same ID is already held.
                this.nodes.Add(weaponProtonivityUpgradeNode.ID, weaponProtonivityUpgradeNode);
                this.ownTeam = weaponProtonivityUpgradeNode.ownerComponent.ownerTeam;
            }
        }
    }

    public void Remove(INode a)
    {
        if (a is WeaponProtonivityUpgradeNode)
        {
            WeaponProtonivityUpgradeNode weaponProtonivityUpgradeNode = a as WeaponProtonivityUpgradeNode;
            if (weaponProtonivityUpgradeNode.ownerComponent.weaponOwnedByMe)
            {
                this.nodes.Remove(weaponProtonivityUpgradeNode.ID);
            }
        }
    }

    private void ApplyProtonivity(float a, int b)
    {
        using (Dictionary<int, WeaponProtonivityUpgradeNode>.Enumerator enumerator = this.nodes.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, WeaponProtonivityUpgradeNode> current = enumerator.Current;
                WeaponProtonivityUpgradeNode value = current.Value;
                // Always scales from the stored initial value, so repeated applications replace
                // rather than compound: initial 10 with multiplier 1.5 gives 15 every time.
                value.damageStats.protoniumDamageScale = value.damageStats.initialProtonivity * a;
            }
        }
    }

    private void OnTargetEvent(HealthDescriptor a)
    {
        if (a.targetType == TargetType.FusionTower)
        {
            // The fresh count is compared with the cached one before the refresh, so an event that
            // leaves the local team's towers unchanged causes no reapply here.
            int num = this.TowerStateService.GetTargetCount(TargetType.FusionTower, this.ownTeam);
            if (num != this.ownTowerCount)
            {
                float num2 = this.GetProtonivityMultiplier(num);
                this.ApplyProtonivity(num2, this.ownTeam);
            }
            this.RefreshTowerCounts();
        }
    }

    private void RefreshTowerCounts()
    {
        // Counts are read for teams 0 and 1 only; whichever the registry reports as the local team
        // is stored as own, the other as enemy.
        for (int i = 0; i < 2; i++)
        {
            int num = this.TowerStateService.GetTargetCount(TargetType.FusionTower, i);
            if (this.TowerStateService.IsMyTeam(i))
            {
                this.ownTowerCount = num;
            }
            else
            {
                this.enemyTowerCount = num;
            }
        }
    }

    public void Tick(float a)
    {
        this.elapsed += a;
        // elapsed is reset to 0 rather than reduced by 3, so any overshoot past 3 seconds is
        // dropped.
        if (this.elapsed >= 3f)
        {
            float num = this.GetProtonivityMultiplier(this.ownTowerCount);
            float num2 = this.GetProtonivityMultiplier(this.enemyTowerCount);
            this.ProtonivityDispatcher.UpdateProtonivity(num, num2);
            this.ApplyProtonivity(num, this.ownTeam);
            this.elapsed = 0f;
        }
    }

    private float GetProtonivityMultiplier(int a)
    {
        // Upgrade data is looked up by the tower count itself, cast to uint.
        FusionTowersUpgradeData fusionTowersUpgradeData = this.DataProvider.GetFusionTowerUpgradeData((uint)a);
        FusionTowersData fusionTowersData = this.DataProvider.GetFusionTowersData();
        // InverseLerp maps remaining seconds onto the range fromMinute*60 to toMinute*60, clamped
        // to 0..1. Example: 2 and 8 minutes give 120 to 480 seconds; 300 seconds left gives t =
        // 180/360 = 0.5, so multiplier 1.2 with bonus 0.4 yields 1.4.
        float t = Mathf.InverseLerp(fusionTowersData.updateBonusFromMinute * 60f, fusionTowersData.updateBonusToMinute * 60f, this.Clock.GetRemainingTime());
        float result = fusionTowersUpgradeData.protonivityMultiplier + fusionTowersUpgradeData.protonivityBonus * t;
        return result;
    }
}
