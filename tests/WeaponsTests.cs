using System;
using System.Collections.Generic;
using System.Linq;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;
using Xunit;

public class WeaponsTests : IDisposable
{
    const int MachineId = 1;
    const string SmallLaser = "10";
    const string LargeLaser = "11";
    const string RailGun = "12";

    GameServer _server = new GameServer();
    IContainer _container;

    public WeaponsTests()
    {
        EngineLoop.Reset();
        Start();
    }

    void Start()
    {
        _server.Start();
        Assert.True(Program.Load("singleplayer"));
        for (int i = 0; i < 600 && (LocalWeapon(LargeLaser) == null || LocalWeapon(LargeLaser).GetComponent<WeaponFireTimingMonoBehaviour>().weaponFireCost == 0f); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        EngineLoop.Run(5);
        _container = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container;
    }

    public void Dispose()
    {
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        _server.Dispose();
        EngineLoop.Reset();
    }

    void Restart(Action<System.Text.Json.Nodes.JsonObject> change)
    {
        Dispose();
        string responses = NetworkTests.Responses(change);
        _server = new GameServer(null, responses);
        Start();
        System.IO.File.Delete(responses);
    }

    internal static WeaponShootingMonoBehaviour LocalWeapon(string cube)
    {
        return UnityEngine.Object.FindObjectsOfType<WeaponShootingMonoBehaviour>().FirstOrDefault(w => w.gameObject.name == cube && w.GetComponent<BaseWeaponMonoBehaviour>().weaponOwnedByMe);
    }

    static HUDPowerBar PowerBar()
    {
        return UnityEngine.Object.FindObjectOfType<HUDPowerBar>();
    }

    static List<int> Shots(WeaponShootingMonoBehaviour weapon)
    {
        List<int> shots = new List<int>();
        weapon.createProjectile.subscribers += (c, id) => shots.Add(Time.frameCount);
        return shots;
    }

    internal static void Input(params string[] events)
    {
        EngineLoop.LoadInput(events.Select(e => (Time.frameCount + int.Parse(e.Split(' ')[0])) + e.Substring(e.IndexOf(' '))));
    }

    [Fact]
    public void W1_Fire1FiresTheChosenWeaponWithItsCooldownAndItsFireCostFromThePowerBar()
    {
        WeaponShootingMonoBehaviour large = LocalWeapon(LargeLaser);
        List<int> largeShots = Shots(large);
        List<int> smallShots = Shots(LocalWeapon(SmallLaser));
        float power = PowerBar().powerValue;

        Input("1 axis FIRE_1 1", "90 axis FIRE_1 0");
        EngineLoop.Run(2);
        Assert.Single(largeShots);
        Assert.Equal(power - 10f, PowerBar().powerValue, 3);

        EngineLoop.Run(150);
        Assert.Equal(2, largeShots.Count);
        Assert.InRange(largeShots[1] - largeShots[0], 55, 65);
        Assert.Empty(smallShots);
    }

    [Fact]
    public void W1_AShotWithTooLittlePowerIsRefused()
    {
        List<int> shots = Shots(LocalWeapon(LargeLaser));
        List<ItemCategory> notEnoughPower = new List<ItemCategory>();
        _container.Build<PowerAccounting>().AddNotEnoughPowerListener(notEnoughPower.Add);
        PowerBar().powerValue = 5f;

        Input("1 axis FIRE_1 1", "3 axis FIRE_1 0");
        EngineLoop.Run(4);

        Assert.Empty(shots);
        Assert.Contains(ItemCategory.LaserCannon, notEnoughPower);
    }

    [Fact]
    public void W2_TheProjectileFliesFromTheMuzzleAlongTheAimUntilItsLifetimeEnds()
    {
        WeaponShootingMonoBehaviour weapon = LocalWeapon(LargeLaser);
        Input("1 axis FIRE_1 1", "2 axis FIRE_1 0");
        EngineLoop.Run(2);
        LaserProjectileMonoBehaviour fired = UnityEngine.Object.FindObjectsOfType<LaserProjectileMonoBehaviour>().Single(p => p.gameObject.activeInHierarchy && p.active);
        Vector3 start = fired.transform.position;
        Assert.Equal(weapon.muzzleFlashLocations[0].position, fired.startPosition);
        Assert.Equal(200, fired.damage);

        EngineLoop.Run(30);
        Assert.True(fired.gameObject.activeInHierarchy);
        Assert.InRange(Vector3.Distance(start, fired.transform.position), 14f, 16f);

        EngineLoop.Run(300);
        Assert.False(fired.gameObject.activeInHierarchy);
        Assert.False(fired.active);
    }

    [Fact]
    public void W3_HoldingFireWidensTheAimAndTheCrosshairUntilTheyRecover()
    {
        WeaponAccuracyMonoBehaviour accuracy = LocalWeapon(SmallLaser).GetComponent<WeaponAccuracyMonoBehaviour>();
        CrosshairView crosshair = _container.Build<CrosshairView>();
        Input("1 axis SELECT_LOADOUT_SLOT_5 1", "2 axis SELECT_LOADOUT_SLOT_5 0");
        EngineLoop.Run(3);
        Assert.Equal(1f, accuracy.totalAccuracy, 3);

        Input("1 axis FIRE_1 1", "31 axis FIRE_1 0");
        EngineLoop.Run(30);
        Assert.InRange(accuracy.repeatFiringModifier, 0.4f, 0.6f);
        Assert.Equal(1f + 4f * accuracy.repeatFiringModifier, accuracy.totalAccuracy, 3);
        Assert.True(crosshair.accuracyModifier > 0f);
        Assert.Equal(accuracy.crosshairAccuracyModifier, crosshair.accuracyModifier);

        EngineLoop.Run(60);
        Assert.Equal(0f, accuracy.repeatFiringModifier);
        Assert.Equal(1f, accuracy.totalAccuracy, 3);
        Assert.Equal(0f, crosshair.accuracyModifier);
    }

    [Fact]
    public void W4_TheServersStatsReachEachWeapon_AndAnotherSlotKeySwitchesTheWeaponThatFires()
    {
        WeaponShootingMonoBehaviour small = LocalWeapon(SmallLaser);
        WeaponFireTimingMonoBehaviour smallTiming = small.GetComponent<WeaponFireTimingMonoBehaviour>();
        WeaponDamageStatsMonoBehaviour smallStats = small.GetComponent<WeaponDamageStatsMonoBehaviour>();
        Assert.Equal(new[] { 2f, 0.5f, 0.25f, 30f, 500f }, new[] { smallTiming.weaponFireCost, smallTiming.delayBetweenShots, smallTiming.coolDownPenalty, smallStats.speed, smallStats.maxRange });
        Assert.Equal(3, smallTiming.misfireDebuffMaxStacks);
        Assert.Equal(40, smallStats.damage);
        Assert.Equal(200, LocalWeapon(LargeLaser).GetComponent<WeaponDamageStatsMonoBehaviour>().damage);
        List<int> smallShots = Shots(small);
        List<int> largeShots = Shots(LocalWeapon(LargeLaser));

        Input("1 axis SELECT_LOADOUT_SLOT_5 1", "2 axis SELECT_LOADOUT_SLOT_5 0", "3 axis FIRE_1 1", "40 axis FIRE_1 0");
        EngineLoop.Run(45);
        Assert.Equal(2, smallShots.Count);
        Assert.Empty(largeShots);

        Input("1 axis SELECT_LOADOUT_SLOT_2 1", "2 axis SELECT_LOADOUT_SLOT_2 0", "3 axis FIRE_1 1", "5 axis FIRE_1 0");
        EngineLoop.Run(6);
        Assert.Single(largeShots);
        Assert.Equal(2, smallShots.Count);
    }

    [Fact]
    public void W2_ARailGunsShotFliesAsARailProjectileAndCollapsesItsBeamWhenItEnds()
    {
        Restart(table => table["42"]["49"] = new System.Text.Json.Nodes.JsonObject { ["byte[]"] = "BwAAAAoACgABDAAAAAoACQAACgAAAAoBCgAACwAAAAsACgAA" });
        List<int> railShots = Shots(LocalWeapon(RailGun));
        Input("1 axis SELECT_LOADOUT_SLOT_2 1", "2 axis SELECT_LOADOUT_SLOT_2 0", "3 axis FIRE_1 1", "4 axis FIRE_1 0");
        EngineLoop.Run(5);
        RailProjectileMonoBehaviour fired = UnityEngine.Object.FindObjectsOfType<RailProjectileMonoBehaviour>().Single(p => p.gameObject.activeInHierarchy && p.active);
        RailProjectileTrailMonoBehaviour trail = fired.GetComponent<RailProjectileTrailMonoBehaviour>();
        Assert.Single(railShots);
        Assert.Equal(400, fired.damage);

        EngineLoop.Run(30);
        Assert.InRange(trail.smoke.localScale.z, 14f, 16f);

        EngineLoop.Run(300);
        Assert.False(fired.active);
        Assert.False(trail.projectileMesh.activeSelf);
        Assert.True(trail.allowFadeSmoke);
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
    public void W2_AnotherPlayersMissRelayedByTheBattleServerReachesTheImpactEffectsOnlyForAKnownLiveMachine()
    {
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
    public void W4_TheBattleServersConfirmedClockCyclesSetTheOverclockOfOneMachineOrOfEachListedMachine()
    {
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
}

public class WeaponsHitTests
{
    [Fact]
    public void W2_TheProjectileHitsTheAiMachineInFront_AndTheClientSideOfTheHitRecordsIt()
    {
        string responses = NetworkTests.Responses(CombatLockOnTests.AiMachine);
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        using GameServer server = new GameServer(null, responses);
        server.Start();
        Assert.True(Program.Load("singleplayer"));
        IContainer battle = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container;
        GameObject bot = CombatLockOnTests.AiMachineBody(battle);
        System.IO.File.Delete(responses);
        bot.transform.position += new Vector3(0.2f, 0.7f, 15f) - bot.GetComponentInChildren<Collider>().bounds.center;
        List<HitInfo> hits = new List<HitInfo>();
        WeaponsTests.LocalWeapon("11").createProjectile.subscribers += (c, id) => UnityEngine.Object.FindObjectsOfType<BaseProjectileMonoBehaviour>().Single(p => p.gameObject.activeInHierarchy && p.active).hitEnemy.subscribers += (h, hit) => hits.Add(hit);

        WeaponsTests.Input("1 axis FIRE_1 1", "2 axis FIRE_1 0");
        EngineLoop.Run(60);

        HitInfo hit = Assert.Single(hits);
        Bounds body = bot.GetComponentInChildren<Collider>().bounds;
        Assert.True(Vector3.Distance(body.center, hit.hitPos) <= body.extents.magnitude + 0.01f);
        Dictionary<TargetType, Dictionary<int, float>> recentHits = (Dictionary<TargetType, Dictionary<int, float>>)typeof(TowerNetworkService).GetField("_lastHitTimes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(battle.Build<TowerNetworkService>());
        Assert.Equal(new[] { WeaponsTests.LocalWeapon("11").GetComponent<BaseWeaponMonoBehaviour>().machineId }, recentHits[TargetType.Player].Keys);
    }
}
