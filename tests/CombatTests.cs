using System.Collections.Generic;
using Simulation;
using Svelto.IoC;
using UdpKit;
using UnityEngine;
using Xunit;

public class CombatTests : System.IDisposable
{
    public CombatTests()
    {
        EngineLoop.Reset();
    }

    public void Dispose()
    {
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        BoltLauncher.Shutdown();
    }

    [Fact]
    public void K1_LosingTheLastCloakOfTheRobotUnequipsItAndARepairReequipsIt_TheCloaksPowerEngineRatesItReadyOnlyWhileEquipped()
    {
        System.IO.StringWriter errors = new System.IO.StringWriter();
        System.IO.TextWriter stderr = System.Console.Error;
        using (StartWithModule("BwAAAAoACgABGwAAAAoACQAAGwAAAAoACwAA", ItemCategory.CloakModule, out ModuleMonoBehaviour first, out _))
        {
            ModuleMonoBehaviour second = System.Array.Find(Object.FindObjectsOfType<ModuleMonoBehaviour>(), m => m != first && m.itemDescriptor != null && m.itemDescriptor.itemCategory == ItemCategory.CloakModule);
            HUDPowerBar powerBar = Object.FindObjectOfType<HUDPowerBar>();
            float full = powerBar.powerValue;
            int ready = 0;
            ((INodeOwner)second).OnEnabledChanged().subscribers += (owner, id) => ready++;
            System.Console.SetError(errors);
            try
            {
                first.gameObject.SetActive(false);
                EngineLoop.Run(2);
                PressSlot(FirstSlot);
                Assert.Equal(full - 80f + Refill(full, 2), powerBar.powerValue, 3);
                Assert.True(((TeleportModuleItem)second).IsNetworkShieldConsumed());
                PressSlot(FirstSlot);

                second.gameObject.SetActive(false);
                int readyWhenLost = ready;
                EngineLoop.Run(240);
                PressSlot(FirstSlot);
                Assert.True(readyWhenLost > 0);
                Assert.Equal(readyWhenLost, ready);
                Assert.Equal(full, powerBar.powerValue);
                Assert.False(((TeleportModuleItem)second).IsNetworkShieldConsumed());

                second.gameObject.SetActive(true);
                EngineLoop.Run(2);
                Assert.True(ready > readyWhenLost);
                PressSlot(FirstSlot);
                Assert.Equal(full - 80f + Refill(full, 2), powerBar.powerValue, 3);
                Assert.True(((TeleportModuleItem)second).IsNetworkShieldConsumed());
            }
            finally
            {
                System.Console.SetError(stderr);
            }
            Assert.Equal(string.Empty, errors.ToString());
        }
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
    public void K3_ARobotsTeleportOnItsSlotKeyMovesItWhereTheCameraPoints_SpendsPowerAndWaitsForItsCooldown_ThenTeleportsAgain()
    {
        System.IO.StringWriter errors = new System.IO.StringWriter();
        System.IO.TextWriter stderr = System.Console.Error;
        using (StartWithModule("BwAAAAoACgABHgAAAAoACQAA", ItemCategory.TeleportModule, out _, out IContainer battle))
        {
            HUDPowerBar powerBar = Object.FindObjectOfType<HUDPowerBar>();
            Rigidbody body = battle.Build<TargetRigidbodyRegistry>().GetRigidbody(TargetType.Player, battle.Build<ITargetRegistry>().GetLocalPlayerId());
            Transform camera = Camera.main.transform;
            Vector3 target = camera.position - camera.forward * (camera.position.y / camera.forward.y);
            float full = powerBar.powerValue;
            System.Console.SetError(errors);
            try
            {
                PressSlot(FirstSlot);
                Assert.Equal(full - 40f + Refill(full, 2), powerBar.powerValue, 3);
                Assert.Equal(4f, battle.Build<PowerAccounting>().GetCooldown(ItemCategory.TeleportModule));

                EngineLoop.Run(200);
                Assert.True(Vector3.Distance(target, body.worldCenterOfMass) < 1f);
                Assert.All(body.GetComponentsInChildren<Renderer>(), renderer => Assert.True(renderer.enabled));
                PressSlot(FirstSlot);
                Assert.Equal(full, powerBar.powerValue);

                EngineLoop.Run(60);
                target = camera.position - camera.forward * (camera.position.y / camera.forward.y);
                PressSlot(FirstSlot);
                Assert.Equal(full - 40f + Refill(full, 2), powerBar.powerValue, 3);
                EngineLoop.Run(200);
                Assert.True(Vector3.Distance(target, body.worldCenterOfMass) < 1f);
            }
            finally
            {
                System.Console.SetError(stderr);
            }
            Assert.Equal(string.Empty, errors.ToString());
        }
    }

    [Fact]
    public void K3_ARobotsCloakOnItsSlotKeyTurnsOnAndOffAtTheServersCost_ThenCoolsDown_AnEmptySlotChangesNothing()
    {
        using (StartWithModule("BwAAAAoACgABGwAAAAoACQAA", ItemCategory.CloakModule, out ModuleMonoBehaviour cloak, out IContainer battle))
        {
            HUDPowerBar powerBar = Object.FindObjectOfType<HUDPowerBar>();
            PowerAccounting power = battle.Build<PowerAccounting>();
            float full = powerBar.powerValue;

            PressSlot(5);
            Assert.Equal(full, powerBar.powerValue);
            Assert.False(((TeleportModuleItem)cloak).IsNetworkShieldConsumed());

            PressSlot(FirstSlot);
            Assert.Equal(full - 80f + Refill(full, 2), powerBar.powerValue, 3);
            Assert.True(((TeleportModuleItem)cloak).IsNetworkShieldConsumed());
            Assert.Equal(0f, power.GetCooldown(ItemCategory.CloakModule));

            PressSlot(FirstSlot);
            Assert.Equal(full - 80f + Refill(full, 4), powerBar.powerValue, 3);
            Assert.False(((TeleportModuleItem)cloak).IsNetworkShieldConsumed());
            Assert.Equal(3f, power.GetCooldown(ItemCategory.CloakModule));
        }
    }

    const int FirstSlot = 1;

    static GameServer StartWithModule(string robot, ItemCategory category, out ModuleMonoBehaviour module, out IContainer battle)
    {
        GameCache.weaponStats = null;
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        string responses = NetworkTests.Responses(table => table["42"]["49"] = new System.Text.Json.Nodes.JsonObject { ["byte[]"] = robot });
        GameServer server = new GameServer(null, responses);
        server.Start();
        Assert.True(Program.Load("singleplayer"));
        battle = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container;
        module = null;
        for (int i = 0; i < 600 && (module == null || GameCache.weaponStats == null); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
            module = System.Array.Find(Object.FindObjectsOfType<ModuleMonoBehaviour>(), m => m.itemDescriptor != null && m.itemDescriptor.itemCategory == category);
        }
        EngineLoop.Run(5);
        System.IO.File.Delete(responses);
        return server;
    }

    static float Refill(float full, int frames)
    {
        return full * 0.1f * Time.deltaTime * frames;
    }

    static void PressSlot(int slot)
    {
        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " axis SELECT_LOADOUT_SLOT_" + slot + " 1", (Time.frameCount + 2) + " axis SELECT_LOADOUT_SLOT_" + slot + " 0" });
        EngineLoop.Run(2);
    }

    [Fact]
    public void K4_TheBattleServersLockOnBroadcastAlertsThePlayerOnlyWhileTheSendersMachineIsKnown()
    {
        using BattleServer battleServer = StartTests.StartBattleServer(@"{
            ""connect"": [{""event"": 27, ""data"": [0, 0, ""Player""]}, {""event"": 28, ""data"": [1, 1, ""Rival""]}, {""event"": 63, ""data"": [{""byte"": 1}, {""byte"": 0}, {""float"": 0}]}],
            ""64"": [
                {""event"": 26, ""data"": [0, {""float[]"": [0, 0, 0, 1]}, {""float[]"": [0, 0, 0, 0, 0, 0, 0, 0, 0]}]},
                {""event"": 26, ""data"": [1, {""float[]"": [0, 0, 0, 1]}, {""float[]"": [10, 0, 10, 0, 0, 0, 0, 0, 0]}]},
                {""event"": 133, ""data"": [1, 0, {""byte"": 3}, {""byte[]"": ""AQID""}, 700]}],
            ""31"": [{""event"": 33, ""data"": [1]}, {""event"": 133, ""data"": [1, 0, {""byte"": 0}, {""byte[]"": ""AQID""}, 700]}]}");
        using GameServer server = new GameServer();
        server.Start();
        IContainer battle = StartTests.TeamBattle();
        List<string> alerts = new List<string>();
        battle.Build<LockOnNotifierEngine>().AddLockAlertListener((target, sender, state, category) => alerts.Add(target + " " + sender + " " + state + " " + category));

        StartTests.RunUntil(() => alerts.Count > 0 && battle.Build<MachineSpawner3>().GetMachine("Rival").machineObject.activeSelf);
        EngineLoop.LoadInput(new[] { (Time.frameCount + 2) + " axis VERTICAL 1" });
        StartTests.RunUntilReceived(typeof(LockStateChangedCommand), 1);

        Assert.False(battle.Build<ITargetRegistry>().IsRegistered(TargetType.Player, 1));
        Assert.Equal(new[] { "0 1 3 RocketLauncher" }, alerts);
    }

    [Fact]
    public void K4_ATeamMatesSpottingRelayedByTheBattleServerMarksTheEnemyButNotAnAlly()
    {
        using BattleServer battleServer = StartTests.StartBattleServer(@"{
            ""connect"": [
                {""event"": 27, ""data"": [0, 0, ""Player""]},
                {""event"": 28, ""data"": [1, 1, ""Rival""]},
                {""event"": 28, ""data"": [2, 0, ""Mate""]},
                {""event"": 63, ""data"": [{""byte"": 1}, {""byte"": 0}, {""float"": 0}]}],
            ""64"": [{""event"": 67, ""data"": [{""byte"": 1}]}, {""event"": 67, ""data"": [{""byte"": 2}]}]}");
        string responses = NetworkTests.Responses(table =>
        {
            System.Text.Json.Nodes.JsonArray players = table["1518516750"]["50 events"]["1"]["5"]["Hashtable[]"].AsArray();
            System.Text.Json.Nodes.JsonNode mate = players[0].DeepClone();
            mate["1518595342"] = "Mate";
            mate["1518592753"] = "Mate";
            players.Add(mate);
        });
        using GameServer server = new GameServer(null, responses);
        server.Start();
        IContainer battle = StartTests.TeamBattle();
        List<int> spotted = new List<int>();
        battle.Build<SpottedEnemyTracker>().AddSpottedListener(spotted.Add);

        StartTests.RunUntilReceived(typeof(ByteValueSerializer), 2);
        System.IO.File.Delete(responses);

        Assert.True(battle.Build<ITargetRegistry>().IsOnMyTeam(TargetType.Player, 2));
        Assert.Equal(new[] { 1 }, spotted);
    }
}

public class CombatLockOnTests
{
    [Fact]
    public void K4_ARobotsRocketLauncherLocksOnTheAiMachineInItsSightsAndLosesTheLockWhenItLeavesThem_TheRegistriesHoldTheBattlesMachines()
    {
        string responses = NetworkTests.Responses(table => table["42"]["49"] = new System.Text.Json.Nodes.JsonObject { ["byte[]"] = "BwAAAAoACgABHQAAAAoACwAA" });
        ErrorWindow.ClearAllMessages();
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        using GameServer server = new GameServer(null, responses);
        server.Start();
        System.IO.StringWriter errors = new System.IO.StringWriter();
        System.IO.TextWriter stderr = System.Console.Error;
        System.Console.SetError(errors);
        Assert.True(Program.Load("singleplayer"));
        IContainer battle = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container;
        ITargetRegistry targets = battle.Build<ITargetRegistry>();
        GameObject bot = AiMachineBody(battle);
        System.Console.SetError(stderr);
        System.IO.File.Delete(responses);
        GameObjectMap machines = battle.Build<GameObjectMap>();
        int botMachineId = machines.GetId(TargetType.Player, bot);
        int botId = battle.Build<ParentChildIndex>().GetParent(TargetType.Player, botMachineId);
        CrosshairView crosshair = battle.Build<CrosshairView>();
        Transform camera = Camera.main.transform;

        Assert.True(targets.IsRegistered(TargetType.Player, targets.GetLocalPlayerId()));
        Assert.True(targets.IsRegistered(TargetType.Player, botId));
        Assert.False(targets.IsOnMyTeam(TargetType.Player, botId));
        Assert.Same(bot.GetComponent<Rigidbody>(), battle.Build<TargetRigidbodyRegistry>().GetRigidbody(TargetType.Player, botMachineId));
        Assert.Equal(string.Empty, errors.ToString());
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
