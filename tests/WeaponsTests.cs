using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;
using Xunit;

public class WeaponsTests : IDisposable
{
    const int MachineId = 1;

    readonly IContainer _container;
    readonly IEntityFactory _entities;

    public WeaponsTests()
    {
        EngineLoop.Reset();
        Assert.True(Program.Load("singleplayer"));
        EngineLoop.Run(3);
        _container = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container;
        _entities = _container.Build<IEntityFactory>();
    }

    public void Dispose()
    {
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        EngineLoop.Reset();
    }

    [Fact]
    public void W1_HoldingFireFiresTheSelectedWeaponAndWaitsForItsCooldown()
    {
        Machine machine = BuildMachine();
        Weapon weapon = BuildWeapon(10, Vector3.left);
        List<int> shots = Record(weapon.shotIsReadyToFire);

        machine.fire1 = 1f;
        EngineLoop.Run(1);

        Assert.Equal(new[] { 10 }, shots);
        Assert.Equal(1f, weapon.weaponCooldown);
        Assert.Equal(1f, _container.Build<PowerAccounting>().GetCooldown(ItemCategory.LaserCannon));

        EngineLoop.Run(30);
        Assert.Single(shots);
        EngineLoop.Run(35);
        Assert.Equal(2, shots.Count);

        machine.fire1 = 0f;
        EngineLoop.Run(120);
        Assert.Equal(2, shots.Count);
    }

    [Fact]
    public void W1_NoShotWithoutPower_AndAMisfireLengthensTheCooldownUpToItsStackLimit()
    {
        Machine machine = BuildMachine();
        Weapon weapon = BuildWeapon(10, Vector3.left);
        List<int> shots = Record(weapon.shotIsReadyToFire);
        List<ItemCategory> notEnoughPower = new List<ItemCategory>();
        _container.Build<PowerAccounting>().AddNotEnoughPowerListener(notEnoughPower.Add);

        machine.powerValue = 0.5f;
        machine.PressFire();
        Assert.Empty(shots);
        Assert.Equal(new[] { ItemCategory.LaserCannon }, notEnoughPower);
        Assert.Equal(1, machine.notEnoughPowerAnimations);

        machine.powerValue = 100f;
        machine.PressFire();
        Assert.Single(shots);

        int id = 10;
        weapon.weaponMisfired.Dispatch(ref id);
        Assert.Equal(1.5f, weapon.weaponCooldown, 3);
        weapon.weaponMisfired.Dispatch(ref id);
        Assert.Equal(1.5f, weapon.weaponCooldown, 3);
    }

    [Fact]
    public void W1_ADestroyedWeaponCannotFireUntilItIsRepaired()
    {
        Machine machine = BuildMachine();
        Weapon weapon = BuildWeapon(10, Vector3.left);
        List<int> shots = Record(weapon.shotIsReadyToFire);
        int id = 10;

        weapon.weaponDestroyed.Dispatch(ref id);
        machine.PressFire();
        Assert.Empty(shots);

        weapon.weaponEnabled.Dispatch(ref id);
        machine.PressFire();
        Assert.Equal(new[] { 10 }, shots);
    }

    [Fact]
    public void W1_TheFiringOrderAlternatesBetweenTheMachinesSides()
    {
        Machine machine = BuildMachine();
        Weapon left = BuildWeapon(10, Vector3.left);
        Weapon right = BuildWeapon(11, Vector3.right);
        List<int> shots = new List<int>();
        left.shotIsReadyToFire.subscribers += (c, id) => shots.Add(id);
        right.shotIsReadyToFire.subscribers += (c, id) => shots.Add(id);

        for (int i = 0; i < 3; i++)
        {
            machine.PressFire();
            EngineLoop.Run(61);
        }

        Assert.Equal(3, shots.Count);
        Assert.NotEqual(shots[0], shots[1]);
        Assert.Equal(shots[0], shots[2]);
    }

    static IContainer TeamBattleWithEnemy5Against1()
    {
        IContainer battle = StartTests.TeamBattle();
        ITargetRegistry targets = battle.Build<ITargetRegistry>();
        targets.RegisterTarget(TargetType.Player, 1, 0);
        targets.RegisterTarget(TargetType.Player, 5, 1);
        targets.SetLocalPlayerId(1);
        battle.Build<ParentChildIndex>().Link(TargetType.Player, 5, 50);
        battle.Build<PlacementRules>().AddTarget(TargetType.Player, 5);
        return battle;
    }

    [Fact]
    public void W1_AnotherPlayersShotRelayedByTheBattleServerFiresFromItsWeaponCube_TheLocalPlayersOwnIsNotReplayed()
    {
        using GameServer server = new GameServer();
        server.Start();
        IContainer battle = TeamBattleWithEnemy5Against1();
        NetworkEventDispatcher events = (NetworkEventDispatcher)battle.Build<NetworkEventSender>();
        GameSettings map = new GameSettings();
        GameObject weaponCube = new GameObject("remote laser");
        InventoryItem laser = GarageTests.Cube(battle.Build<ICubeList>(), 1, 1, new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Small));
        laser.health = 100;
        map.SetCubeOwner(new Byte3(1, 2, 3), laser, weaponCube);
        battle.Build<MachineRegistry>().Register(TargetType.Player, 50, map);
        List<FiringInfo> shots = new List<FiringInfo>();
        new FiringObserver(battle.Build<ObserverContext>()).AddAction((ref FiringInfo shot) => shots.Add(shot));
        MachineStateMessage message = new MachineStateMessage();

        message.SetState(new Vector3(10f, 1f, 10f), Vector3.forward, 50, 5, new Byte3(1, 2, 3));
        events.ReceiveEvent(NetworkEvents.NetworkEvent.FireWeaponEffect, Network.player, message.Serialize());
        message.SetState(new Vector3(10f, 1f, 10f), Vector3.forward, 50, 1, new Byte3(1, 2, 3));
        events.ReceiveEvent(NetworkEvents.NetworkEvent.FireWeaponEffect, Network.player, message.Serialize());

        Assert.Single(shots);
        Assert.Equal(weaponCube.GetInstanceID(), shots[0].weaponId);
        Assert.True(Vector3.Distance(new Vector3(10f, 1f, 11f), shots[0].targetPoint) < 0.1f);
    }

    [Fact]
    public void W2_AProjectileFliesAlongItsVelocityAndIsResetBeyondItsRange()
    {
        Rigidbody body = new GameObject("machine").AddComponent<Rigidbody>();
        _container.Build<TargetRigidbodyRegistry>().SetRigidbody(TargetType.Player, MachineId, body);
        Projectile projectile = new Projectile();
        List<int> resets = new List<int>();
        projectile.resetProjectile.subscribers += (c, id) => resets.Add(id);
        _entities.BuildEntity(20, new Descriptor(new INodeBuilder[] { new NodeBuilder<LaserProjectileNode>() }, projectile));
        EngineLoop.Run(2);
        Assert.Equal(new[] { 20 }, resets);
        Assert.False(projectile.T.gameObject.activeSelf);
        resets.Clear();

        projectile.startPosition = Vector3.zero;
        projectile.startDirection = Vector3.forward;
        projectile.startVelocity = Vector3.forward * 60f;
        projectile.maxRange = 30f;
        projectile.maxTime = 5f;
        projectile.startTime = Time.time;
        projectile.active = true;
        projectile.justFired = true;
        projectile.T.gameObject.SetActive(true);
        EngineLoop.Run(15);

        Assert.InRange(projectile.T.position.z, 10f, 20f);
        Assert.Equal(0f, projectile.T.position.x);
        Assert.Empty(resets);
        Assert.True(projectile.nextPos.z > projectile.currentPos.z);

        EngineLoop.Run(30);

        Assert.Equal(new[] { 20 }, resets);
        Assert.False(projectile.active);
        Assert.False(projectile.T.gameObject.activeSelf);
        Assert.True(projectile.T.position.z <= 31.5f);
    }

    [Fact]
    public void W2_AnotherPlayersMissRelayedByTheBattleServerReachesTheImpactEffectsOnlyForAKnownLiveMachine()
    {
        using GameServer server = new GameServer();
        server.Start();
        IContainer battle = TeamBattleWithEnemy5Against1();
        NetworkEventDispatcher events = (NetworkEventDispatcher)battle.Build<NetworkEventSender>();
        List<HitInfo> hits = new List<HitInfo>();
        new HitInfoSubject(battle.Build<HitInfoObservable>()).AddAction((ref HitInfo hit) => hits.Add(hit));
        FireActionMessage miss = new FireActionMessage();

        miss.SetFireState(50, new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Small), new Vector3(4f, 0f, 2f), Vector3.up, true, false, 1f, TargetType.Environment);
        events.ReceiveEvent(NetworkEvents.NetworkEvent.FireMiss, Network.player, miss.Serialize());
        miss.SetFireState(60, new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Small), new Vector3(4f, 0f, 2f), Vector3.up, true, false, 1f, TargetType.Environment);
        events.ReceiveEvent(NetworkEvents.NetworkEvent.FireMiss, Network.player, miss.Serialize());

        Assert.Single(hits);
        Assert.True(Vector3.Distance(new Vector3(4f, 0f, 2f), hits[0].hitPos) < 0.1f);
        Assert.Equal(TargetType.Environment, hits[0].targetType);
        Assert.Equal(ItemCategory.LaserCannon, hits[0].itemDescriptor.itemCategory);
        Assert.True(hits[0].isEnemy);
    }

    [Fact]
    public void W3_RepeatedFireAndAirborneWidenTheAimAndCrosshairUntilTheyRecover()
    {
        CrosshairView crosshair = _container.Build<CrosshairView>();
        Machine machine = new Machine();
        machine.grounded = true;
        _container.Build<TargetRigidbodyRegistry>().SetRigidbody(TargetType.Player, MachineId, machine.machineRoot.AddComponent<Rigidbody>());
        _entities.BuildEntity(MachineId, new Descriptor(new INodeBuilder[] { new NodeBuilder<MachineInputNode>(), new NodeBuilder<MachineGroundedNode>() }, machine));
        Weapon weapon = new Weapon(10, Vector3.zero);
        weapon.baseInAccuracyDegrees = 1f;
        weapon.baseAirInaccuracyDegrees = 2f;
        weapon.repeatFireInAccuracyTotalDegrees = 4f;
        weapon.repeatFireInAccuracyDecayTime = 1f;
        weapon.repeatFireInAccuracyRecoveryTime = 0.5f;
        weapon.movementMinThresholdSpeed = 1f;
        weapon.movementMaxThresholdSpeed = 2f;
        _entities.BuildEntity(10, new Descriptor(new INodeBuilder[] { new NodeBuilder<WeaponAccuracyNode>(), new NodeBuilder<CrosshairWeaponTrackerNode>() }, weapon));
        EngineLoop.Run(1);
        _container.Build<ItemEventHub>().RaiseItemHandler(MachineId, weapon.itemDescriptor);

        EngineLoop.Run(2);
        Assert.Equal(1f, weapon.totalAccuracy, 3);

        machine.fire1 = 1f;
        EngineLoop.Run(30);
        Assert.InRange(weapon.repeatFiringModifier, 0.4f, 0.6f);
        Assert.Equal(1f + 4f * weapon.repeatFiringModifier, weapon.totalAccuracy, 3);
        Assert.True(weapon.crosshairAccuracyModifier > 0f);
        Assert.Equal(weapon.crosshairAccuracyModifier, crosshair.accuracyModifier);

        machine.fire1 = 0f;
        EngineLoop.Run(40);
        Assert.Equal(0f, weapon.repeatFiringModifier);
        Assert.Equal(1f, weapon.totalAccuracy, 3);
        Assert.Equal(0f, crosshair.accuracyModifier);

        machine.grounded = false;
        EngineLoop.Run(1);
        Assert.Equal(3f, weapon.totalAccuracy, 3);
    }

    [Fact]
    public void W4_AnEnemysWeaponsSwitchToTheOneItFires_AndOverclockBoostsDamageByCategory()
    {
        Weapon laser = new Weapon(10, Vector3.zero) { weaponOwnedByMe = false };
        Weapon plasma = new Weapon(11, Vector3.zero, ItemCategory.PlasmaCannon) { weaponOwnedByMe = false };
        Weapon mine = new Weapon(12, Vector3.zero);
        foreach (Weapon weapon in new[] { laser, plasma, mine })
        {
            _entities.BuildEntity(weapon.id, new Descriptor(new INodeBuilder[] { new NodeBuilder<WeaponSwitchNode>(), new NodeBuilder<WeaponOverclockNode>() }, weapon));
        }
        EngineLoop.Run(1);

        _container.Build<ItemEventHub>().RaiseItemChange(MachineId, plasma.itemDescriptor);
        Assert.True(plasma.active);
        Assert.False(laser.active);
        Assert.False(mine.active);

        _container.Build<ItemEventHub>().RaiseItemChange(MachineId, laser.itemDescriptor);
        Assert.True(laser.active);
        Assert.False(plasma.active);

        _container.Build<ItemEventHub>().RaiseItemChange(MachineId + 1, plasma.itemDescriptor);
        Assert.True(laser.active);

        ITargetRegistry targets = _container.Build<ITargetRegistry>();
        targets.RegisterTarget(TargetType.Player, MachineId, 0);
        targets.SetLocalPlayerId(MachineId);
        GameCache.overclockerLevels = new Dictionary<uint, OverclockerLevelData>
        {
            { 1, new OverclockerLevelData { laserDamage = 0.1f, plasmaDamage = 0.2f } },
            { 2, new OverclockerLevelData { laserDamage = 0.3f, plasmaDamage = 0.4f } }
        };
        try
        {
            ClockCalculator clock = _container.Build<ClockCalculator>();
            clock.ChangeBlockMachineBasedOnTeams(MachineId + 1, 250f, false);
            Assert.Equal(0f, mine.overclockBoost);

            clock.ChangeBlockMachineBasedOnTeams(MachineId, 150f, false);
            Assert.Equal(0.1f, mine.overclockBoost);
            Assert.Equal(0f, laser.overclockBoost);

            clock.ChangeBlockMachineBasedOnTeams(MachineId, 900f, false);
            Assert.Equal(0.3f, mine.overclockBoost);
        }
        finally
        {
            GameCache.overclockerLevels = null;
        }
    }

    [Fact]
    public void W4_TheBattleServersConfirmedClockCyclesSetTheOverclockOfOneMachineOrOfEachListedMachine()
    {
        using GameServer server = new GameServer();
        server.Start();
        IContainer battle = StartTests.TeamBattle();
        NetworkEventDispatcher events = (NetworkEventDispatcher)battle.Build<NetworkEventSender>();
        ClockCalculator clock = battle.Build<ClockCalculator>();
        CubeBatchData list = new CubeBatchData();
        list._machineIDs.AddRange(new[] { 4, 5 });
        list._boundaryRadiuses.AddRange(new[] { 40f, 260f });

        events.ReceiveEvent(NetworkEvents.NetworkEvent.AwardedClockCyclesConfirmed, Network.player, new ClockCycleAward(3, 150f).Serialize());
        events.ReceiveEvent(NetworkEvents.NetworkEvent.AwardedClockCyclesPerPlayerList, Network.player, list.Serialize());

        Assert.Equal(new[] { 150f, 40f, 260f }, new[] { clock.ClockCyclesOfMachine(3), clock.ClockCyclesOfMachine(4), clock.ClockCyclesOfMachine(5) });
    }

    [Fact]
    public void W4_AWeaponsStatsLoadFromTheServersAnswerAndApplyToItsCostTimingMisfireAndProjectile()
    {
        EngineLoop.Reset();
        GameCache.weaponStats = null;
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        using (GameServer server = new GameServer())
        {
            server.Start();
            Assert.True(Program.Load("singleplayer"));
            EngineLoop.Run(3);
            IContainer battle = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container;
            Weapon weapon = new Weapon(10, Vector3.zero);
            List<ItemDescriptor> loaded = new List<ItemDescriptor>();
            weapon.timingsLoaded.subscribers += (c, item) => loaded.Add(item);
            battle.Build<IEntityFactory>().BuildEntity(10, new Descriptor(new INodeBuilder[] { new NodeBuilder<LoadLaserWeaponStatsNode>() }, weapon));
            for (int i = 0; i < 200 && loaded.Count == 0; i++)
            {
                EngineLoop.Frame();
                System.Threading.Thread.Sleep(5);
            }

            Assert.Equal(new[] { weapon.itemDescriptor }, loaded);
            Assert.Equal(2f, weapon.weaponFireCost);
            Assert.Equal(0.5f, weapon.delayBetweenShots);
            Assert.Equal(0.25f, weapon.coolDownPenalty);
            Assert.Equal(3, weapon.misfireDebuffMaxStacks);
            Assert.Equal(40, weapon.damage);
            Assert.Equal(30f, weapon.speed);
            Assert.Equal(500f, weapon.maxRange);
        }
    }

    Machine BuildMachine()
    {
        Machine machine = new Machine();
        _container.Build<GameObjectMap>().Register(TargetType.Player, MachineId, machine.machineRoot);
        _entities.BuildEntity(MachineId, new Descriptor(new INodeBuilder[] { new NodeBuilder<MachineInputNode>(), new NodeBuilder<PowerBarNode>() }, machine));
        EngineLoop.Run(1);
        machine.powerValue = 100f;
        return machine;
    }

    Weapon BuildWeapon(int id, Vector3 position)
    {
        Weapon weapon = new Weapon(id, position);
        _entities.BuildEntity(id, new Descriptor(new INodeBuilder[]
        {
            new NodeBuilder<WeaponFireTimingNode>(),
            new NodeBuilder<NextWeaponToFireNode>(),
            new NodeBuilder<HardwareHealthStatusNode>(),
            new NodeBuilder<SmartWeaponFireNode>()
        }, weapon));
        EngineLoop.Run(1);
        _container.Build<ItemEventHub>().RaiseItemHandler(MachineId, weapon.itemDescriptor);
        return weapon;
    }

    static List<int> Record<S>(Dispatcher<S, int> dispatcher)
    {
        List<int> seen = new List<int>();
        dispatcher.subscribers += (sender, id) => seen.Add(id);
        return seen;
    }

    internal sealed class Descriptor : EntityDescriptor
    {
        public Descriptor(INodeBuilder[] nodes, params object[] implementors) : base(nodes, implementors)
        {
        }
    }

    internal sealed class Machine : IMachineInputComponent, IMachineRootComponent, IMachineOwnerComponent, IPowerBarDataComponent, IMachineGroundedComponent
    {
        public Machine()
        {
            firePressed = new Dispatcher<IMachineInputComponent, int>(this);
            zoomPressed = new DispatcherOnChange<IMachineInputComponent, int>(this);
        }

        public void PressFire()
        {
            int id = MachineId;
            firePressed.Dispatch(ref id);
        }

        public int notEnoughPowerAnimations;
        public IMachineControl machineInput { get; set; }
        public float fire1 { get; set; }
        public float fire2 { get; set; }
        public Dispatcher<IMachineInputComponent, int> firePressed { get; }
        public DispatcherOnChange<IMachineInputComponent, int> zoomPressed { get; }
        public GameObject machineRoot { get; } = new GameObject("root");
        public bool ownedByMe { get; set; } = true;
        public float powerValue { get; set; }
        public float fillAmount { get; set; }
        public bool progressiveIncrementActive { get; set; }
        public bool grounded { get; set; }

        public void PlayNotEnoughPowerAnimation()
        {
            notEnoughPowerAnimations++;
        }
    }

    internal sealed class Weapon : IItemDescriptorComponent, IWeaponOwnerComponent, IFireTimingComponent, IWeaponFireCostComponent, IWeaponHealthStatusComponent,
        IWeaponCooldownComponent, ICubePositionComponent, IFireOrderComponent, IMisfireComponent, IShootingComponent, IAimingVariablesComponent, IWeaponMuzzleFlash,
        IProjectileCreationComponent, IWeaponAccuracyModifierComponent, IWeaponRotatationTransformsComponent, IWeaponCategoryComponent, IWeaponAccuracyStatsComponent,
        IWeaponMovementComponent, ITransformComponent, IWeaponActiveComponent, IProjectileDamageStatsComponent, IProjectileSpeedStatsComponent, IProjectileRangeComponent
    {
        public readonly int id;

        public Weapon(int id, Vector3 position, ItemCategory category = ItemCategory.LaserCannon)
        {
            this.id = id;
            this.position = position;
            itemDescriptor = new WeaponDescriptor(category, ItemSize.Medium);
            timingsLoaded = new Dispatcher<IFireTimingComponent, ItemDescriptor>(this);
            weaponDestroyed = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
            weaponEnabled = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
            nextElegibleWeaponToFire = new Dispatcher<IWeaponOwnerComponent, int>(this);
            weaponMisfired = new Dispatcher<IMisfireComponent, int>(this);
            shotIsGoingToBeFired = new Dispatcher<IShootingComponent, int>(this);
            shotIsReadyToFire = new Dispatcher<IShootingComponent, int>(this);
            createProjectile = new Dispatcher<IProjectileCreationComponent, int>(this);
            T = new GameObject("weapon" + id).transform;
            muzzleFlashLocations = new List<Transform> { T };
        }

        public ItemDescriptor itemDescriptor { get; }
        public ItemCategory itemCategory { get { return itemDescriptor.itemCategory; } }
        public int ownerId { get; set; }
        public int ownerTeam { get; set; }
        public int machineId { get; set; } = MachineId;
        public bool weaponOwnedByMe { get; set; } = true;
        public bool isEnemy { get; set; }
        public bool ownedByAi { get; set; }
        public float delayBetweenShots { get; set; } = 1f;
        public float[] groupFirePeriod { get; set; }
        public Dispatcher<IFireTimingComponent, ItemDescriptor> timingsLoaded { get; }
        public float weaponFireCost { get; set; } = 1f;
        public bool isDestroyed { get; set; }
        public Dispatcher<IWeaponHealthStatusComponent, int> weaponDestroyed { get; }
        public Dispatcher<IWeaponHealthStatusComponent, int> weaponEnabled { get; }
        public float weaponCooldown { get; set; }
        public Vector3 position { get; }
        public Byte3 gridPos { get; }
        public Dispatcher<IWeaponOwnerComponent, int> nextElegibleWeaponToFire { get; }
        public float coolDownPenalty { get; set; } = 0.5f;
        public float misfireDebuffDuration { get; set; } = 2f;
        public int misfireDebuffMaxStacks { get; set; } = 1;
        public Dispatcher<IMisfireComponent, int> weaponMisfired { get; }
        public Dispatcher<IShootingComponent, int> shotIsGoingToBeFired { get; }
        public Dispatcher<IShootingComponent, int> shotIsReadyToFire { get; }
        public bool justFired { get; set; }
        public float lastFireTime { get; set; } = -100f;
        public Vector3 targetPoint { get; set; }
        public Vector3 direction { get; set; }
        public Vector3 autoAimPoint { get; set; }
        public bool autoAimEnabled { get; set; }
        public bool changingAimQuickly { get; set; }
        public bool largeAimOffset { get; set; }
        public bool isBlocked { get; set; }
        public float sqrRotationVelocity { get; set; }
        public float currHorizAngle { get; set; }
        public float currVertAngle { get; set; }
        public float targetHorizAngle { get; set; }
        public float targetVertAngle { get; set; }
        public Quaternion initialHorizRot { get; set; }
        public Quaternion initialVertRot { get; set; }
        public GameObject muzzleFlashPrefab { get; }
        public GameObject muzzleFlashPrefabEnemy { get; }
        public List<Transform> muzzleFlashLocations { get; }
        public int activeMuzzleFlash { get; set; }
        public Dispatcher<IProjectileCreationComponent, int> createProjectile { get; }
        public Vector3 launchDirection { get; set; }
        public float movementAccuracyModifier { get; set; }
        public float repeatFiringModifier { get; set; }
        public float crosshairAccuracyModifier { get; set; }
        public float totalAccuracy { get; set; }
        public Transform horizontalTransform { get { return T; } }
        public Transform verticalTransform { get { return T; } }
        public float baseInAccuracyDegrees { get; set; }
        public float baseAirInaccuracyDegrees { get; set; }
        public float movementInAccuracyDegrees { get; set; }
        public float movementMinThresholdSpeed { get; set; }
        public float movementMaxThresholdSpeed { get; set; }
        public float gunRotationThresholdSlow { get; set; }
        public float movementInAccuracyDecayTime { get; set; }
        public float slowRotationInAccuracyDecayTime { get; set; }
        public float quickRotationInAccuracyDecayTime { get; set; }
        public float movementInAccuracyRecoveryTime { get; set; }
        public float repeatFireInAccuracyTotalDegrees { get; set; }
        public float repeatFireInAccuracyDecayTime { get; set; }
        public float repeatFireInAccuracyRecoveryTime { get; set; }
        public float fireInstantAccuracyDecayDegrees { get; set; }
        public float accuracyNonRecoverTime { get; set; }
        public float accuracyDecayTime { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 rotationVelocity { get; set; }
        public Vector3 lastPosition { get; set; }
        public Vector3 lastRotation { get; set; }
        public Transform T { get; }
        public bool active { get; set; }
        public int damage { get; set; } = 100;
        public float damageRatioPassedToChassis { get; set; }
        public float damageRatioConducted { get; set; }
        public float protoniumDamageScale { get; set; }
        public float damageBuff { get; set; }
        public float overclockBoost { get; set; }
        public float initialProtonivity { get; set; }
        public float shieldDamageScale { get; set; }
        public float speed { get; set; }
        public float maxRange { get; set; }
    }

    internal sealed class Projectile : ITransformComponent, IItemDescriptorComponent, IWeaponIdComponent, IProjectileOwnerComponent, IProjectileMovementStatsComponent,
        IProjectileTimeComponent, IProjectileRangeComponent, IProjectileDamageStatsComponent, IProjectileAliveComponent, IProjectileStateComponent,
        IPredictedProjectilePositionComponent, IWeaponDamageComponent, IHitSomethingComponent
    {
        public Projectile()
        {
            resetProjectile = new Dispatcher<IProjectileAliveComponent, int>(this);
            weaponDamage = new Dispatcher<IWeaponDamageComponent, int>(this);
            hitEnemy = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            hitEnemySplash = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            hitAlly = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            hitSelf = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            hitShield = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            hitFusionShield = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            hitProtonium = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            hitEnvironment = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            hitSecondaryImpact = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
        }

        public Transform T { get; } = new GameObject("projectile").transform;
        public ItemDescriptor itemDescriptor { get; } = new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Medium);
        public int weaponId { get; set; } = 10;
        public int ownerId { get; set; }
        public int ownerTeam { get; set; }
        public int machineId { get; set; } = MachineId;
        public bool isEnemy { get; set; }
        public bool isAi { get; set; }
        public bool ownedByMe { get; set; } = true;
        public bool reportDamage { get; set; }
        public Vector3 startDirection { get; set; }
        public Vector3 startPosition { get; set; }
        public Vector3 startVelocity { get; set; }
        public float speed { get; set; }
        public float maxTime { get; set; }
        public float startTime { get; set; }
        public float maxRange { get; set; }
        public int damage { get; set; }
        public float damageRatioPassedToChassis { get; set; }
        public float damageRatioConducted { get; set; }
        public float protoniumDamageScale { get; set; }
        public float damageBuff { get; set; }
        public float overclockBoost { get; set; }
        public float initialProtonivity { get; set; }
        public float shieldDamageScale { get; set; }
        public bool active { get; set; }
        public bool justFired { get; set; }
        public Dispatcher<IProjectileAliveComponent, int> resetProjectile { get; }
        public bool disabled { get; set; }
        public Vector3 currentPos { get; set; }
        public Vector3 nextPos { get; set; }
        HitResult[] IWeaponDamageComponent.hitResults { get; set; }
        public int numHits { get; set; }
        public int hitDepth { get; }
        public Dispatcher<IWeaponDamageComponent, int> weaponDamage { get; }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitEnemy { get; }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitEnemySplash { get; }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitAlly { get; }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitSelf { get; }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitShield { get; }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitFusionShield { get; }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitProtonium { get; }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitEnvironment { get; }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitSecondaryImpact { get; }
    }
}
