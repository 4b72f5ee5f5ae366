using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UdpKit;
using UnityEngine;
using Xunit;

public class CombatTests : System.IDisposable
{
    readonly ContextNotifier _notifier = new ContextNotifier();
    readonly IContainer _container;
    readonly FrameTicker _ticker;
    readonly EnginesRoot _root;
    readonly ModuleSelectedObservable _moduleSelected = new ModuleSelectedObservable();

    public CombatTests()
    {
        EngineLoop.Reset();
        _container = new ContextContainer(_notifier);
        _ticker = new FrameTicker();
        _root = new EnginesRoot(_ticker);
        _container.BindSelf<ITargetRegistry>();
        _container.BindSelf<ShieldEntityPool>();
        _container.BindSelf<ParentChildIndex>();
        _container.BindSelf<LockOnNotifierEngine>();
        _container.Bind<CommandBuilder>().AsSingle<CommandFactory>();
    }

    public void Dispose()
    {
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        BoltLauncher.Shutdown();
    }

    [Fact]
    public void K1_LosingTheLastWeaponOfAKindUnequipsItAndARepairReequipsIt()
    {
        ItemUnequippedNotifier itemUnequippedNotifier = new ItemUnequippedNotifier();
        ObserverContext2 itemObserverContext = new ObserverContext2();
        Add(new HardwareHealthEngine(itemUnequippedNotifier, itemObserverContext));
        List<ItemDescriptor> unequipped = new List<ItemDescriptor>();
        new ItemUnequippedObservable(itemUnequippedNotifier).AddAction((ref ItemDescriptor item) => unequipped.Add(item));
        List<ItemDescriptor> repaired = new List<ItemDescriptor>();
        new ItemObserver(itemObserverContext).AddAction((ref ItemDescriptor item) => repaired.Add(item));
        WeaponsTests.Weapon first = Build(new WeaponsTests.Weapon(10, Vector3.left));
        WeaponsTests.Weapon second = Build(new WeaponsTests.Weapon(11, Vector3.right));
        WeaponsTests.Weapon enemy = Build(new WeaponsTests.Weapon(12, Vector3.zero) { weaponOwnedByMe = false });
        EngineLoop.Run(1);

        Destroy(first);
        Assert.Empty(unequipped);
        Destroy(second);
        Assert.Equal(new[] { first.itemDescriptor }, unequipped);
        Destroy(enemy);
        Assert.Single(unequipped);

        Enable(second);
        Assert.Equal(new[] { second.itemDescriptor }, repaired);
        Enable(first);
        Assert.Single(repaired);
    }

    [Fact]
    public void K1_AMachinesDestructionReachesTheKillFeedTheDestroyedSoundAndTheKillersBonus()
    {
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        using GameServer server = new GameServer();
        server.Start();
        Assert.True(Program.Load("singleplayer"));
        IContainer battle = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container;
        ITargetRegistry targets = battle.Build<ITargetRegistry>();
        for (int i = 0; i < 600 && !targets.HasLocalPlayer(); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        int player = targets.GetLocalPlayerId();
        SentEvent clockCycles = new SentEvent();
        SentEvent killBonus = new SentEvent();
        battle.Build<NetworkEventSender>().RegisterCommand(NetworkEvents.NetworkEvent.AwardClockCyclesRequest, clockCycles);
        battle.Build<NetworkEventSender>().RegisterCommand(NetworkEvents.NetworkEvent.KillBonusRequest, killBonus);
        List<Fabric.PostedEvent> posted = Fabric.EventManager.Instance.PostedEvents;
        posted.Clear();

        battle.Build<CubeDamageEvents>().NotifyMachineDestroyed(player, 8);

        Assert.Equal(new KeyValuePair<string, string>("8", player.ToString()), Assert.Single(battle.Build<KillFeedController>().entries));
        Assert.Equal(StringResolver.ResolveString(1518594943), Assert.Single(posted).EventName);
        Assert.Single(clockCycles.sent);
        Assert.Equal(8, ((IntSerializable)Assert.Single(killBonus.sent)).Value);
    }

    sealed class SentEvent : Svelto.Command.IInjectableCommand<object>
    {
        public readonly List<object> sent = new List<object>();
        object _data;

        public Svelto.Command.ICommand Inject(object data)
        {
            _data = data;
            return this;
        }

        public void Execute()
        {
            sent.Add(_data);
        }
    }

    [Fact]
    public void K2_TheBattleServersShieldSpawnForTheLocalPlayerMountsItsShieldWhichRunsItsStatsLifetimeWarnsExpiresAndRechargesBackIntoThePool()
    {
        using BattleServer battleServer = StartTests.StartBattleServer(@"{
            ""connect"": [{""event"": 27, ""data"": [0, 0, ""Player""]}, {""event"": 63, ""data"": [{""byte"": 1}, {""byte"": 0}, {""float"": 0}]}],
            ""64"": [{""event"": 135, ""data"": [0, {""short[]"": [64, 32, 128, 0, 0, 0]}]}]}");
        using GameServer server = new GameServer();
        server.Start();
        Assert.True(Program.Load("teamdeathmatch"));
        IContainer battle = StartTests.SceneRoot<MainSimulationTeamDeathMatchMode>().container;
        ShieldEntity shield = null;
        for (int i = 0; i < 600 && shield == null; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
            shield = Object.FindObjectOfType<ShieldEntity>();
        }
        Assert.Equal(0, shield.ownerId);
        Assert.True(shield.ownedByLocalPlayer);
        Assert.True(Vector3.Distance(new Vector3(4f, 2f, 8f), shield.transform.position) < 0.1f);
        HealthComponent health = shield;
        List<string> states = new List<string>();
        health.onShieldActivated.subscribers += (c, id) => states.Add("activated");
        health.onShieldExpiring.subscribers += (c, id) => states.Add("expiring");
        health.onShieldDeactivated.subscribers += (c, id) => states.Add("deactivated");

        EngineLoop.Run(2);
        Assert.Equal(new[] { "activated", "expiring" }, states);
        Assert.False(shield.justSpawned);
        EngineLoop.Run(470);
        Assert.Equal(2, states.Count);
        Assert.True(((TargetingComponent)shield).shieldActive);

        EngineLoop.Run(20);
        Assert.Equal(new[] { "activated", "expiring", "deactivated" }, states);
        Assert.False(((TargetingComponent)shield).shieldActive);
        Assert.Same(shield, battle.Build<ShieldEntityPool>().Use(StringResolver.ResolveString(1518559304), () => null));
    }

    [Fact]
    public void K3_ATeleportSpendsPowerAndWaitsForItsCooldown()
    {
        AddModuleCooldownEngine();
        WeaponsTests.Machine machine = BuildModules(out ModuleMonoBehaviour teleport, ItemCategory.TeleportModule);
        PowerAccounting power = _container.Build<PowerAccounting>();
        List<ItemCategory> notEnoughPower = new List<ItemCategory>();
        power.AddNotEnoughPowerListener(notEnoughPower.Add);
        EngineLoop.Run(2);

        Select(ItemCategory.TeleportModule);
        Assert.Equal(60f, machine.powerValue);
        Assert.Equal(4f, power.GetCooldown(ItemCategory.TeleportModule));
        Assert.False(power.IsModuleEnabled(ItemCategory.TeleportModule));

        machine.powerValue = 100f;
        EngineLoop.Run(120);
        Select(ItemCategory.TeleportModule);
        Assert.Equal(100f, machine.powerValue);
        Assert.False(power.IsModuleEnabled(ItemCategory.TeleportModule));

        EngineLoop.Run(130);
        Assert.True(power.IsModuleEnabled(ItemCategory.TeleportModule));
        machine.powerValue = 30f;
        Select(ItemCategory.TeleportModule);
        Assert.Equal(30f, machine.powerValue);
        Assert.Equal(new[] { ItemCategory.TeleportModule }, notEnoughPower);
    }

    [Fact]
    public void K3_ARobotsCloakOnItsSlotKeyTurnsOnAndOffAtTheServersCost_CoolsDownAgainstThePowerBar_AnEmptySlotChangesNothing_AndABrokenCloakIsNeverReady()
    {
        GameCache.weaponStats = null;
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        string responses = NetworkTests.Responses(table => table["42"]["49"] = new System.Text.Json.Nodes.JsonObject { ["byte[]"] = "BwAAAAoACgABGwAAAAoACQAA" });
        using (GameServer server = new GameServer(null, responses))
        {
            server.Start();
            Assert.True(Program.Load("singleplayer"));
            IContainer battle = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container;
            ModuleMonoBehaviour cloak = null;
            for (int i = 0; i < 600 && (cloak == null || GameCache.weaponStats == null); i++)
            {
                EngineLoop.Frame();
                System.Threading.Thread.Sleep(5);
                cloak = System.Array.Find(Object.FindObjectsOfType<ModuleMonoBehaviour>(), m => m.itemDescriptor != null && m.itemDescriptor.itemCategory == ItemCategory.CloakModule);
            }
            EngineLoop.Run(5);
            System.IO.File.Delete(responses);
            HUDPowerBar powerBar = Object.FindObjectOfType<HUDPowerBar>();
            PowerAccounting power = battle.Build<PowerAccounting>();
            float full = powerBar.powerValue;

            PressSlot(5);
            Assert.Equal(full, powerBar.powerValue);
            Assert.False(((TeleportModuleItem)cloak).IsNetworkShieldConsumed());

            PressSlot(CloakSlot);
            Assert.Equal(full - 80f, powerBar.powerValue);
            Assert.True(((TeleportModuleItem)cloak).IsNetworkShieldConsumed());
            Assert.Equal(0f, power.GetCooldown(ItemCategory.CloakModule));

            PressSlot(CloakSlot);
            Assert.Equal(full - 80f, powerBar.powerValue);
            Assert.False(((TeleportModuleItem)cloak).IsNetworkShieldConsumed());
            Assert.Equal(3f, power.GetCooldown(ItemCategory.CloakModule));

            cloak.gameObject.SetActive(false);
            EngineLoop.Run(240);
            float charged = powerBar.powerValue;
            Assert.False(power.IsModuleEnabled(ItemCategory.CloakModule));
            PressSlot(CloakSlot);
            Assert.Equal(charged, powerBar.powerValue);

            cloak.gameObject.SetActive(true);
            EngineLoop.Run(2);
            Assert.True(power.IsModuleEnabled(ItemCategory.CloakModule));
            PressSlot(CloakSlot);
            Assert.True(((TeleportModuleItem)cloak).IsNetworkShieldConsumed());
        }
    }

    const int CloakSlot = 1;

    static void PressSlot(int slot)
    {
        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " axis SELECT_LOADOUT_SLOT_" + slot + " 1", (Time.frameCount + 2) + " axis SELECT_LOADOUT_SLOT_" + slot + " 0" });
        EngineLoop.Run(2);
    }

    ModuleCooldownEngine AddModuleCooldownEngine()
    {
        _container.Bind<IServiceRequestFactory>().AsSingle<IServiceRequestFactory>(new StatsAnswer());
        _container.Bind<NetworkEventSender>().AsSingle<NetworkEventDispatcher>();
        _container.BindSelf<ObjectIndexRegistry>();
        _container.BindSelf<PowerAccounting>();
        _container.BindSelf<CooldownEventHub>();
        _container.Bind<ModuleCooldownEngine>().AsSingle(new ModuleCooldownEngine(new ModuleSelectedObserver(_moduleSelected)));
        ModuleCooldownEngine engine = _container.Build<ModuleCooldownEngine>();
        _root.AddEngine(engine);
        _ticker.Add(engine);
        _notifier.NotifyFrameworkInitialized();
        return engine;
    }

    WeaponsTests.Machine BuildModules(out ModuleMonoBehaviour module, ItemCategory category)
    {
        WeaponsTests.Machine machine = new WeaponsTests.Machine { powerValue = 100f };
        _root.BuildEntity(1, new WeaponsTests.Descriptor(new INodeBuilder[] { new NodeBuilder<PowerBarNode>() }, machine));
        GameObject go = new GameObject("module");
        module = go.AddComponent<ModuleMonoBehaviour>();
        module.SetModuleDescriptor(new ModuleDescriptor(category, ItemSize.Medium));
        module.SetOwner(1, 0, 1, true, false, false);
        _root.BuildEntity(go.GetInstanceID(), new ModuleEntityDescriptor(new object[] { module }));
        return machine;
    }

    void Select(ItemCategory category)
    {
        _moduleSelected.Dispatch(ref category);
    }

    [Fact]
    public void K4_TheBattleServersLockOnBroadcastAlertsThePlayerOnlyWhileTheSendersMachineIsKnown()
    {
        using GameServer server = new GameServer();
        server.Start();
        IContainer battle = StartTests.TeamBattle();
        NetworkEventDispatcher events = (NetworkEventDispatcher)battle.Build<NetworkEventSender>();
        ParentChildIndex index = battle.Build<ParentChildIndex>();
        index.SetValue(TargetType.Player, 5, 50);
        index.Link(TargetType.Player, 5, 50);
        List<string> alerts = new List<string>();
        battle.Build<LockOnNotifierEngine>().AddLockAlertListener((target, sender, state, category) => alerts.Add(target + " " + sender + " " + state + " " + category));

        events.ReceiveEvent(NetworkEvents.NetworkEvent.LockOnNotificationBroadcast, UnityEngine.Network.player, new LockStateChangedCommand(5, 1, 3, new Byte3(1, 2, 3), ItemCategory.RocketLauncher).Serialize());
        Assert.Equal(new[] { "1 5 3 RocketLauncher" }, alerts);

        index.Unlink(TargetType.Player, 5);
        events.ReceiveEvent(NetworkEvents.NetworkEvent.LockOnNotificationBroadcast, UnityEngine.Network.player, new LockStateChangedCommand(5, 1, 0, new Byte3(1, 2, 3), ItemCategory.RocketLauncher).Serialize());
        Assert.Single(alerts);
    }

    [Fact]
    public void K4_ATeamMatesSpottingRelayedByTheBattleServerMarksTheEnemyButNotAnAlly()
    {
        using GameServer server = new GameServer();
        server.Start();
        IContainer battle = StartTests.TeamBattle();
        NetworkEventDispatcher events = (NetworkEventDispatcher)battle.Build<NetworkEventSender>();
        ITargetRegistry targets = battle.Build<ITargetRegistry>();
        targets.RegisterTarget(TargetType.Player, 1, 0);
        targets.RegisterTarget(TargetType.Player, 2, 0);
        targets.RegisterTarget(TargetType.Player, 3, 1);
        targets.SetLocalPlayerId(1);
        battle.Build<IMatchState>().RegisterPlayer(3, "Rival", false);
        List<int> spotted = new List<int>();
        battle.Build<SpottedEnemyTracker>().AddSpottedListener(id => spotted.Add(id));

        events.ReceiveEvent(NetworkEvents.NetworkEvent.RemoteEnemySpotted, UnityEngine.Network.player, new ByteValueSerializer(3).Serialize());
        events.ReceiveEvent(NetworkEvents.NetworkEvent.RemoteEnemySpotted, UnityEngine.Network.player, new ByteValueSerializer(2).Serialize());

        Assert.Equal(new[] { 3 }, spotted);
    }

    T Add<T>(T engine, bool tick = false) where T : IEngine
    {
        _container.Inject(engine);
        _root.AddEngine(engine);
        if (tick)
        {
            _ticker.Add(engine as ITickableBase);
        }
        return engine;
    }

    WeaponsTests.Weapon Build(WeaponsTests.Weapon weapon)
    {
        _root.BuildEntity(weapon.id, new WeaponsTests.Descriptor(new INodeBuilder[] { new NodeBuilder<HardwareHealthStatusNode>() }, weapon));
        return weapon;
    }

    static void Destroy(WeaponsTests.Weapon weapon)
    {
        int id = weapon.id;
        weapon.isDestroyed = true;
        weapon.weaponDestroyed.Dispatch(ref id);
    }

    static void Enable(WeaponsTests.Weapon weapon)
    {
        int id = weapon.id;
        weapon.isDestroyed = false;
        weapon.weaponEnabled.Dispatch(ref id);
    }

    sealed class StatsAnswer : IServiceRequestFactory, WeaponStatsRequest
    {
        IServiceAnswer<IDictionary<int, WeaponStatsData>> _answer;

        public RequestInterface Create<RequestInterface>() where RequestInterface : class, IServiceRequest
        {
            return this as RequestInterface;
        }

        public RequestInterface Create<RequestInterface, Dependency>(Dependency dependency) where RequestInterface : class, IServiceRequest<Dependency>
        {
            return null;
        }

        public IServiceRequest SetAnswer(IServiceAnswer<IDictionary<int, WeaponStatsData>> answer)
        {
            _answer = answer;
            return this;
        }

        public void Execute()
        {
            Dictionary<int, WeaponStatsData> stats = new Dictionary<int, WeaponStatsData>();
            stats[ItemDescriptorKey.GenerateKey(ItemCategory.ShieldModule, ItemSize.Medium)] = new WeaponStatsData { manaCost = 60f, cooldownBetweenShots = 5f };
            stats[ItemDescriptorKey.GenerateKey(ItemCategory.CloakModule, ItemSize.Medium)] = new WeaponStatsData { manaCost = 80f, cooldownBetweenShots = 3f };
            stats[ItemDescriptorKey.GenerateKey(ItemCategory.TeleportModule, ItemSize.Medium)] = new WeaponStatsData { manaCost = 40f, cooldownBetweenShots = 4f };
            _answer.succeed(stats);
        }
    }
}

public class CombatLockOnTests
{
    [Fact]
    public void K4_ARobotsRocketLauncherLocksOnTheAiMachineInItsSightsAndLosesTheLockWhenItLeavesThem_TheRegistriesHoldTheBattlesMachines()
    {
        string responses = NetworkTests.Responses(table =>
        {
            AiMachine(table);
            table["42"]["49"] = new System.Text.Json.Nodes.JsonObject { ["byte[]"] = "BwAAAAoACgABHQAAAAoACwAA" };
        });
        ErrorWindow.ClearAllMessages();
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        using GameServer server = new GameServer(null, responses);
        server.Start();
        Assert.True(Program.Load("singleplayer"));
        IContainer battle = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container;
        ITargetRegistry targets = battle.Build<ITargetRegistry>();
        GameObject bot = AiMachineBody(battle);
        System.IO.File.Delete(responses);
        GameObjectMap machines = battle.Build<GameObjectMap>();
        int botId = machines.GetId(TargetType.Player, bot);
        CrosshairView crosshair = battle.Build<CrosshairView>();
        Transform camera = Camera.main.transform;

        Assert.True(targets.IsRegistered(TargetType.Player, targets.GetLocalPlayerId()));
        Assert.True(targets.IsRegistered(TargetType.Player, botId));
        Assert.False(targets.IsOnMyTeam(TargetType.Player, botId));
        Assert.Same(bot.GetComponent<Rigidbody>(), battle.Build<TargetRigidbodyRegistry>().GetRigidbody(TargetType.Player, botId));
        Assert.Equal(0, crosshair.lockState);

        camera.rotation = Quaternion.LookRotation(bot.GetComponentInChildren<Collider>().bounds.center - camera.position);
        EngineLoop.Run(20);
        Assert.Equal(1, crosshair.lockState);
        EngineLoop.Run(60);
        Assert.Equal(3, crosshair.lockState);

        camera.rotation = Quaternion.Euler(-90f, 0f, 0f);
        EngineLoop.Run(60);
        Assert.Equal(0, crosshair.lockState);
    }

    internal static void AiMachine(System.Text.Json.Nodes.JsonObject table)
    {
        table["10 events"] = new System.Text.Json.Nodes.JsonObject { ["3"] = new System.Text.Json.Nodes.JsonObject { ["2"] = "owner", ["4"] = new System.Text.Json.Nodes.JsonObject { ["byte[]"] = "BwAAAAoACgAB" }, ["6"] = "Bot", ["9"] = new System.Text.Json.Nodes.JsonObject { ["byte[]"] = "" } } };
    }

    internal static GameObject AiMachineBody(IContainer battle)
    {
        ITargetRegistry targets = battle.Build<ITargetRegistry>();
        GameObject bot = null;
        for (int i = 0; i < 600 && (bot == null || !targets.HasLocalPlayer()); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
            Rigidbody botBody = System.Array.Find(Object.FindObjectsOfType<Rigidbody>(), body => body.name == "Bot" && battle.Build<GameObjectMap>().ContainsObject(TargetType.Player, body.gameObject));
            bot = botBody == null ? null : botBody.gameObject;
        }
        EngineLoop.Run(60);
        return bot;
    }
}
