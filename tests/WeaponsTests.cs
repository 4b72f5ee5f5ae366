using System;
using System.Collections.Generic;
using System.Linq;
using Simulation;
using Svelto.IoC;
using UnityEngine;
using Xunit;

public class WeaponsTests : IDisposable
{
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
        Assert.Equal(power - 10f + 2 * power * 0.1f * Time.deltaTime, PowerBar().powerValue, 3);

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
        PowerBar().powerValue = 0f;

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
        EngineLoop.Run(120);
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
    public void W3_MovingTheMachineByItsTeleportWidensTheAimAndTheCrosshairUntilTheyRecover()
    {
        Restart(table => table["42"]["49"] = new System.Text.Json.Nodes.JsonObject { ["byte[]"] = "BwAAAAoACgABHgAAAAoACQAACgAAAAoBCgAACwAAAAsACgAA" });
        WeaponAccuracyMonoBehaviour accuracy = LocalWeapon(SmallLaser).GetComponent<WeaponAccuracyMonoBehaviour>();
        CrosshairView crosshair = _container.Build<CrosshairView>();
        Input("1 axis SELECT_LOADOUT_SLOT_3 1", "2 axis SELECT_LOADOUT_SLOT_3 0");
        EngineLoop.Run(120);
        Assert.Equal(1f, accuracy.totalAccuracy, 3);
        Vector3 start = accuracy.transform.position;

        Input("1 axis SELECT_LOADOUT_SLOT_2 1", "2 axis SELECT_LOADOUT_SLOT_2 0");
        EngineLoop.Run(20);
        Assert.True(Vector3.Distance(start, accuracy.transform.position) > 5f);
        Assert.InRange(accuracy.movementAccuracyModifier, 0.5f, 0.7f);
        Assert.Equal(1f + 2f * accuracy.movementAccuracyModifier, accuracy.totalAccuracy, 3);
        Assert.True(crosshair.accuracyModifier > 0f);
        Assert.Equal(accuracy.crosshairAccuracyModifier, crosshair.accuracyModifier);

        EngineLoop.Run(120);
        Assert.True(Vector3.Distance(start, accuracy.transform.position) > 9f);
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
    public void W1_TheRocketLaunchersSlotKeyAndFire1LaunchItsProjectileFromTheMuzzleAtItsFireCost_ItFliesOn()
    {
        WeaponShootingMonoBehaviour rocketLauncher = LocalWeapon("29");
        List<int> shots = Shots(rocketLauncher);
        BaseProjectileMonoBehaviour fired = null;
        rocketLauncher.createProjectile.subscribers += (c, id) => fired = UnityEngine.Object.FindObjectsOfType<BaseProjectileMonoBehaviour>().Single(p => p.gameObject.activeInHierarchy && p.active);
        float power = PowerBar().powerValue;
        System.IO.StringWriter errors = new System.IO.StringWriter();
        System.IO.TextWriter stderr = Console.Error;
        Console.SetError(errors);
        try
        {
            Input("1 axis SELECT_LOADOUT_SLOT_4 1", "2 axis SELECT_LOADOUT_SLOT_4 0", "3 axis FIRE_1 1", "4 axis FIRE_1 0");
            EngineLoop.Run(4);
        }
        finally
        {
            Console.SetError(stderr);
        }

        Assert.Equal(string.Empty, errors.ToString());
        Assert.Single(shots);
        Assert.Equal(power - 20f + 2 * power * 0.1f * Time.deltaTime, PowerBar().powerValue, 3);
        Assert.Equal(rocketLauncher.muzzleFlashLocations[0].position, fired.startPosition);

        EngineLoop.Run(10);
        Assert.True(fired.active);
        Assert.InRange(Vector3.Distance(fired.startPosition, fired.transform.position), 15f, 20f);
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
}

public class WeaponsTeamBattleTests
{
    public WeaponsTeamBattleTests()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void W2_AnotherPlayersMissRelayedByTheBattleServerReachesTheImpactEffectsOnlyWhileItsMachineIsKnown()
    {
        using BattleServer battleServer = StartTests.StartBattleServer(@"{
            ""connect"": [{""event"": 27, ""data"": [0, 0, ""Player""]}, {""event"": 28, ""data"": [1, 1, ""Rival""]}, {""event"": 63, ""data"": [{""byte"": 1}, {""byte"": 0}, {""float"": 0}]}],
            ""64"": [
                {""event"": 26, ""data"": [0, {""float[]"": [0, 0, 0, 1]}, {""float[]"": [0, 0, 0, 0, 0, 0, 0, 0, 0]}]},
                {""event"": 26, ""data"": [1, {""float[]"": [0, 0, 0, 1]}, {""float[]"": [10, 0, 10, 0, 0, 0, 0, 0, 0]}]},
                {""event"": 43, ""data"": [{""byte"": 2}, {""short[]"": [64, 0, 32, 0, 32767, 0]}, {""float"": 1}, {""byte"": 1}, {""byte"": 1}, 100, 200]}],
            ""31"": [
                {""event"": 33, ""data"": [1]},
                {""event"": 43, ""data"": [{""byte"": 2}, {""short[]"": [64, 0, 32, 0, 32767, 0]}, {""float"": 1}, {""byte"": 1}, {""byte"": 1}, 100, 200]}]}");
        using GameServer server = new GameServer();
        server.Start();
        IContainer battle = StartTests.TeamBattle();
        List<HitInfo> hits = new List<HitInfo>();
        new HitInfoSubject(battle.Build<HitInfoObservable>()).AddAction((ref HitInfo hit) => hits.Add(hit));

        StartTests.RunUntil(() => hits.Count > 0 && battle.Build<MachineSpawner3>().GetMachine("Rival").machineObject.activeSelf);
        WeaponsTests.Input("2 axis VERTICAL 1");
        StartTests.RunUntilReceived(typeof(FireActionMessage), 1);

        Assert.False(battle.Build<ITargetRegistry>().IsRegistered(TargetType.Player, 1));
        HitInfo miss = Assert.Single(hits);
        Assert.True(Vector3.Distance(new Vector3(4f, 0f, 2f), miss.hitPos) < 0.1f);
        Assert.Equal(TargetType.Environment, miss.targetType);
        Assert.Equal(ItemCategory.LaserCannon, miss.itemDescriptor.itemCategory);
        Assert.True(miss.isEnemy);
    }

    [Fact]
    public void W4_TheBattleServersConfirmedClockCyclesSetTheOverclockOfOneMachineOrOfEachListedMachine()
    {
        using BattleServer battleServer = StartTests.StartBattleServer(@"{
            ""connect"": [
                {""event"": 27, ""data"": [0, 0, ""Player""]},
                {""event"": 28, ""data"": [1, 1, ""Rival""]},
                {""event"": 88, ""data"": [2, {""float"": 150}]},
                {""event"": 63, ""data"": [{""byte"": 1}, {""byte"": 0}, {""float"": 0}]}],
            ""64"": [{""event"": 95, ""data"": [2, 0, {""float"": 40}, 2, {""float"": 260}]}]}");
        using GameServer server = new GameServer();
        server.Start();
        ClockCalculator clock = StartTests.TeamBattle().Build<ClockCalculator>();

        StartTests.RunUntil(() => clock.ClockCyclesOfMachine(2) > 0f);
        Assert.Equal(new[] { 0f, 150f }, new[] { clock.ClockCyclesOfMachine(0), clock.ClockCyclesOfMachine(2) });

        StartTests.RunUntil(() => clock.ClockCyclesOfMachine(0) > 0f);
        Assert.Equal(new[] { 40f, 260f }, new[] { clock.ClockCyclesOfMachine(0), clock.ClockCyclesOfMachine(2) });
    }
}

public class WeaponsHitTests
{
    [Fact]
    public void W2_TheProjectileHitsTheAiMachineInFront_AndTheClientSideOfTheHitRecordsIt()
    {
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        using GameServer server = new GameServer();
        server.Start();
        Assert.True(Program.Load("singleplayer"));
        IContainer battle = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container;
        GameObject bot = CombatLockOnTests.AiMachineBody(battle);
        bot.transform.position += new Vector3(0.2f, 0.7f, 15f) - bot.GetComponentInChildren<Collider>().bounds.center;
        List<HitInfo> hits = new List<HitInfo>();
        List<BaseProjectileMonoBehaviour> fired = new List<BaseProjectileMonoBehaviour>();
        WeaponsTests.LocalWeapon("11").createProjectile.subscribers += (c, id) => fired.Add(UnityEngine.Object.FindObjectsOfType<BaseProjectileMonoBehaviour>().Single(p => p.gameObject.activeInHierarchy && p.active));
        WeaponsTests.LocalWeapon("11").createProjectile.subscribers += (c, id) => fired[fired.Count - 1].hitEnemy.subscribers += (h, hit) => hits.Add(hit);

        WeaponsTests.Input("1 axis FIRE_1 1", "2 axis FIRE_1 0");
        EngineLoop.Run(60);

        HitInfo hit = Assert.Single(hits);
        Bounds body = bot.GetComponentInChildren<Collider>().bounds;
        Assert.True(Vector3.Distance(body.center, hit.hitPos) <= body.extents.magnitude + 0.01f);
        Dictionary<TargetType, Dictionary<int, float>> recentHits = (Dictionary<TargetType, Dictionary<int, float>>)typeof(TowerNetworkService).GetField("_lastHitTimes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(battle.Build<TowerNetworkService>());
        Assert.Equal(new[] { WeaponsTests.LocalWeapon("11").GetComponent<BaseWeaponMonoBehaviour>().machineId }, recentHits[TargetType.Player].Keys);

        EngineLoop.Run(10);
        WeaponsTests.Input("1 axis FIRE_1 1", "2 axis FIRE_1 0");
        EngineLoop.Run(12);
        Assert.Same(fired[0], fired[1]);
        Assert.Single(hits);
        Assert.True(fired[1].active);
        Assert.InRange(Vector3.Distance(fired[1].startPosition, fired[1].transform.position), 3f, 7f);
    }
}
