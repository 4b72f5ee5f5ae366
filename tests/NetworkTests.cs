using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using NetworkEvents;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UdpKit;
using UnityEngine;
using Xunit;

public class NetworkTests : IDisposable
{
    readonly List<string> _log = new List<string>();

    public NetworkTests()
    {
        EngineLoop.Reset();
        BoltLauncher.Shutdown();
        Application.logMessageReceivedThreaded += Record;
        ((List<IMessageListener>)typeof(PhotonBaseClient).GetField("_observers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(PhotonRequestQueue.GetInstance().GetDispatcher())).Clear();
    }

    public void Dispose()
    {
        Application.logMessageReceivedThreaded -= Record;
        BoltLauncher.Shutdown();
    }

    void Record(string message, string stackTrace, LogType type)
    {
        lock (_log) _log.Add(message);
    }

    bool Logged(string message)
    {
        lock (_log) return _log.Contains(message);
    }

    [Fact]
    public void N1_TheLobbysPlayersReachTheTeamBattlesRoster()
    {
        using (GameServer server = new GameServer())
        {
            server.Start();
            PlayerRosterService roster = StartBattle<MainSimulationTeamDeathMatchMode>("teamdeathmatch").container.Build<PlayerRosterService>();
            StartTests.RunUntil(() => roster.GetAllMachineData().Count > 0);

            Assert.Equal(new[] { "Player", "Rival" }, ConfigurationHub.Machines.Keys);
            Assert.Equal(new[] { "Player", "Rival" }, roster.GetAllMachineData().ConvertAll(machine => machine.playerName));
        }
    }

    [Fact]
    public void N1_AfterTheLevelLoadsTheServersEventsReachTheBattlesLobbyControllerWhichTakesTheSeedAndLeavesWhenKicked()
    {
        string responses = Responses(table => table["10 events"] = new JsonObject { ["5"] = new JsonObject { ["8"] = 12345 }, ["6"] = new JsonObject() });
        using (GameServer server = new GameServer(null, responses))
        {
            server.Start();
            StartBattle<MainSimulationSinglePlayerAI>("singleplayer");
            StartTests.RunUntil(() => ErrorWindow.currentMessage != null);

            Assert.Equal((float)new System.Random(12345).NextDouble(), RandomSource.NextUnitFloat());
            Assert.NotNull(ErrorWindow.currentMessage);
            ErrorWindow.Close(false);
            StartTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<MainLevelContext>() != null);
            Assert.Null(UnityEngine.Object.FindObjectOfType<MainSimulationSinglePlayerAIContext>());
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainLevelContext>());
        }
        File.Delete(responses);
    }

    [Fact]
    public void N1_TheGameStartClosesThePlayerListsOnce()
    {
        using GameServer server = new GameServer();
        server.Start();
        LobbyPlayerListPresenter presenter = (LobbyPlayerListPresenter)StartBattle<MainSimulationTeamDeathMatchMode>("teamdeathmatch").container.Build<AvatarInjectorService>();
        LobbyPlayerListViewSimulation view = new GameObject("players").AddComponent<LobbyPlayerListViewSimulation>();
        presenter.AddView(view);
        view.gameObject.SetActive(true);
        int closed = 0;
        presenter.OnInitialLobbyGuiClose += () => closed++;

        presenter.OnGameStart();
        presenter.OnGameStart();

        Assert.False(view.gameObject.activeSelf);
        Assert.True(presenter.hasBeenClosed);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void N2_TheTeamBattleConnectsToTheBattleServerThatTheLobbyNamedWhichRegistersAndSpawnsTheLocalMachineMovesTheRivalsToItsMachineDataAndDisconnects()
    {
        using BattleServer battleServer = StartTests.StartBattleServer(@"{
            ""connect"": [{""event"": 27, ""data"": [0, 0, ""Player""]}, {""event"": 28, ""data"": [1, 1, ""Rival""]}, {""event"": 63, ""data"": [{""byte"": 1}, {""byte"": 0}, {""float"": 0}]}],
            ""64"": [
                {""event"": 26, ""data"": [0, {""float[]"": [0, 0, 0, 1]}, {""float[]"": [5, 0, 5, 0, 0, 0, 0, 0, 0]}]},
                {""machine"": [1, {""short[]"": [256, 0, 384, 0, 0, 0, 0, 0, 0, 0, 0, 0]}, 41, {""float"": 1}, {""float"": 3.5}, {""byte"": 255}]},
                {""machine"": [1, {""short[]"": [256, 0, 512, 0, 0, 0, 0, 0, 0, 0, 0, 0]}, 42, {""float"": 2}, {""float"": 3.5}, {""byte"": 255}]},
                {""machine"": [1, {""short[]"": [256, 0, 512, 0, 0, 0, 0, 0, 0, 0, 0, 0]}, 42, {""float"": 2}, {""float"": 3.5}, {""byte"": 255}]},
                {""machine"": [1, {""short[]"": [0, 0, 512, 0, 0, 0, 0, 0, 0, 0, 0, 0]}, 43, {""float"": 1.5}, {""float"": 3.5}, {""byte"": 255}]}]}");
        using GameServer server = new GameServer();
        server.Start();
        IContainer battle = StartBattle<MainSimulationTeamDeathMatchMode>("teamdeathmatch").container;
        ITargetRegistry targets = battle.Build<ITargetRegistry>();
        Func<Rigidbody> rival = () => battle.Build<MachineSpawner3>().GetMachine("Rival").trackedItems[0].primaryRigidbody;
        StartTests.RunUntil(() => targets.HasLocalPlayer() && battle.Build<MachineSpawner3>().GetMachine("Player").machineObject.activeSelf && rival().position.z > 31f);

        MachineContext machine = battle.Build<MachineSpawner3>().GetMachine("Player");
        Assert.Contains("[Network] Connecting to " + BattleServerSetting.Address, _log);
        Assert.True(targets.IsEntityLocalPlayer(TargetType.Player, 0));
        Assert.Equal(0, machine.ownerIndex);
        Assert.True(machine.machineObject.activeSelf);
        Assert.True(machine.trackedItems[0].primaryRigidbody.GetComponent<Simulation.IMachineOwnerComponent>().ownedByMe);
        Assert.Equal(5f, machine.trackedItems[0].primaryRigidbody.position.x + machine.trackedItems[0].primaryRigidbody.centerOfMass.x, 1);
        Assert.Equal(5f, machine.trackedItems[0].primaryRigidbody.position.z + machine.trackedItems[0].primaryRigidbody.centerOfMass.z, 1);
        Assert.Equal(16f, rival().position.x, 2);
        Assert.InRange(rival().position.z, 31f, 34f);

        battleServer.Stop();
        StartTests.RunUntil(() => Logged("Disconnected"));

        Assert.Contains("Disconnected", _log);
        Assert.DoesNotContain(_log, message => message.Contains("Exception"));
    }

    [Fact]
    public void N2_AConnectionToTheBattleServerThatTheLobbyNamedFailsWhereNothingListens()
    {
        Environment.SetEnvironmentVariable(BattleServerSetting.VariableName, "127.0.0.1:" + StartTests.FreePort());
        using GameServer server = new GameServer();
        server.Start();
        IEffectsPool battleServer = StartBattle<MainSimulationTeamDeathMatchMode>("teamdeathmatch").container.Build<IEffectsPool>();
        StartTests.RunUntil(() => Logged(BattleServerSetting.Address + " ConnectionFailed"));

        Assert.Equal("7d3f2a1c-5b60-4e8a-9c21-0f4b6d8e1a35", battleServer.GetGameGuid());
        Assert.Contains("[Network] Connecting to " + BattleServerSetting.Address, _log);
        Assert.Contains(BattleServerSetting.Address + " ConnectionFailed", _log);
    }

    [Fact]
    public void N2_TheBoltClientConnectsMovesARemoteMachineToItsStreamedMotionAndAnnouncesTheDisconnection()
    {
        using BattleServer battleServer = StartTests.StartBattleServer(@"{""connect"": [{""event"": 28, ""data"": [1, 1, ""Rival""]}]}");
        using GameServer server = new GameServer();
        server.Start();
        IContainer container = StartBattle<MainSimulationTeamDeathMatchMode>("teamdeathmatch").container;
        StartTests.RunUntil(() => container.Build<MachineUpdaterRegistry>().HasUpdater(1));
        CommandDispatcher2 dispatcher = new CommandDispatcher2();
        List<NetworkEvent> events = Record(dispatcher, NetworkEvent.OnConnectingToServer, NetworkEvent.OnConnectingToRoom, NetworkEvent.OnDisconnectingFromRoom, NetworkEvent.OnDisconnectedFromRoom, NetworkEvent.OnDisconnectingFromServer, NetworkEvent.OnDisconnectedFromServer, NetworkEvent.OnFailedToConnectToServer);
        NetworkConnectionClientBolt client = ServiceLocator.GetInstance().Resolve<NetworkConnectionClientBolt>();
        client.eventDispatcher = dispatcher;
        ServiceLocator.GetInstance().Resolve<NetworkConnectionEventHandlerBoltClient>().connectionStatusHandler = new ConnectionStatusHandler(dispatcher, new EffectsPool());
        container.Inject(ServiceLocator.GetInstance().Resolve<NetworkMachineSyncBoltClient>());

        BoltLauncher.StartServer(27000);
        client.Connect("127.0.0.1", 27000);
        client.Connect("127.0.0.1", 27000);
        Assert.True(BoltNetwork.isConnected);
        ServiceLocator.GetInstance().Resolve<RobotStreamContainerBolt>().StreamDataReceived(RobotStreamContainerBolt.RobotMotionChannel, BoltNetwork.server, new UdpStreamData { Data = Motion(1) });
        client.Disconnect();
        EngineLoop.Run(2);

        Assert.True(Vector3.Distance(new Vector3(16f, 0f, 32f), container.Build<MachineSpawner3>().GetMachine("Rival").trackedItems[0].primaryRigidbody.position) < 0.01f);
        Assert.False(BoltNetwork.isConnected);
        Assert.Equal(new[] { NetworkEvent.OnConnectingToServer, NetworkEvent.OnConnectingToRoom, NetworkEvent.OnDisconnectingFromRoom, NetworkEvent.OnDisconnectedFromRoom, NetworkEvent.OnDisconnectingFromServer, NetworkEvent.OnDisconnectedFromServer }, events);
    }

    [Fact]
    public void N2_WithoutAServerTheConnectionFailsAndNothingDisconnects()
    {
        CommandDispatcher2 dispatcher = new CommandDispatcher2();
        List<NetworkEvent> events = Record(dispatcher, NetworkEvent.OnConnectingToServer, NetworkEvent.OnFailedToConnectToServer, NetworkEvent.OnDisconnectingFromServer);
        NetworkConnectionClientBolt client = ServiceLocator.GetInstance().Resolve<NetworkConnectionClientBolt>();
        client.eventDispatcher = dispatcher;
        ServiceLocator.GetInstance().Resolve<NetworkConnectionEventHandlerBoltClient>().connectionStatusHandler = new ConnectionStatusHandler(dispatcher, new EffectsPool());

        client.Connect("127.0.0.1", 27001);
        client.Disconnect();

        Assert.False(BoltNetwork.isConnected);
        Assert.Equal(new[] { NetworkEvent.OnConnectingToServer, NetworkEvent.OnFailedToConnectToServer }, events);
    }

    [Fact]
    public void N3_EventsAreSentOverTheConnectionAndReceivedOnesReachTheirCommand()
    {
        using GameServer server = new GameServer();
        server.Start();
        IContainer container = StartBattle<MainSimulationSinglePlayerAI>("singleplayer").container;
        NetworkEventSender sender = container.Inject<NetworkEventSender>(new NetworkEventBridge());
        TextCommand command = new TextCommand();
        sender.RegisterCommand<SpawnPointRequest>(NetworkEvent.OnConnectedToRoom, command);
        List<NetworkEvent> plainEvents = new List<NetworkEvent>();
        sender.RegisterCommand(NetworkEvent.OnFailedToConnectToServer, new RecordCommand(plainEvents, NetworkEvent.OnFailedToConnectToServer));
        EventRouterClientBolt router = ServiceLocator.GetInstance().Resolve<EventRouterClientBolt>();
        BoltLauncher.StartServer(27002);
        BoltLauncher.StartClient();
        BoltNetwork.Connect(UdpEndPoint.Parse("127.0.0.1:27002"));
        container.Build<ObjectIndexRegistry>().Register(new object());
        container.Build<ObjectIndexRegistry>().Register(BoltNetwork.server);

        sender.SendEvent(NetworkEvent.OnConnectedToRoom, new SpawnPointRequest("base"));
        sender.SendEventNow(NetworkEvent.OnConnectedToRoom, new SpawnPointRequest("now"));
        router.ReceiveRemoteEvent(NetworkEvent.OnConnectedToRoom, BoltNetwork.server, new SpawnPointRequest("abc").Serialize());
        router.ReceiveRemoteEvent(NetworkEvent.OnDisconnectedFromRoom, BoltNetwork.server, new SpawnPointRequest("other").Serialize());
        router.ReceiveRemoteEvent(NetworkEvent.OnFailedToConnectToServer, BoltNetwork.server, new byte[0]);

        EventRouterClientBolt.OutgoingEvent[] sent = router.outgoing.ToArray();
        Assert.Equal(2, sent.Length);
        Assert.True(sent[0].reliable);
        Assert.False(sent[1].reliable);
        Assert.Equal("base", new SpawnPointRequest(sent[0].data).text);
        Assert.Equal(new[] { "abc" }, command.texts);
        Assert.Equal(new[] { container.Build<ObjectIndexRegistry>().IndexOf(BoltNetwork.server) }, command.senders);
        Assert.Equal(new[] { NetworkEvent.OnFailedToConnectToServer }, plainEvents);
    }

    [Fact]
    public void N3_NothingIsSentWhileDisconnected()
    {
        using GameServer server = new GameServer();
        server.Start();
        NetworkEventSender sender = StartBattle<MainSimulationSinglePlayerAI>("singleplayer").container.Inject<NetworkEventSender>(new NetworkEventBridge());
        EventRouterClientBolt router = ServiceLocator.GetInstance().Resolve<EventRouterClientBolt>();
        router.outgoing.Clear();

        sender.SendEvent(NetworkEvent.OnConnectedToRoom, new SpawnPointRequest("base"));

        Assert.Empty(router.outgoing);
    }

    [Fact]
    public void N3_TheClientsPingAnswerReachesTheBattleServerWhoseRelayedShotAndLockOnAlertFromAnotherRegisteredMachineReachTheirResults_TheLocalPlayersOwnShotIsNotReplayed()
    {
        using BattleServer battleServer = StartTests.StartBattleServer(@"{
            ""connect"": [
                {""event"": 27, ""data"": [0, 0, ""Player""]},
                {""event"": 28, ""data"": [1, 1, ""Rival""]},
                {""event"": 63, ""data"": [{""byte"": 1}, {""byte"": 0}, {""float"": 0}]}],
            ""64"": [
                {""event"": 38, ""data"": [{""short[]"": [160, 16, 160, 0, 0, 16]}, {""byte"": 0}, {""byte"": 0}, {""byte[]"": ""CgAK""}]},
                {""event"": 38, ""data"": [{""short[]"": [160, 16, 160, 0, 0, 16]}, {""byte"": 2}, {""byte"": 1}, {""byte[]"": ""CgAK""}]},
                {""event"": 133, ""data"": [1, 0, {""byte"": 3}, {""byte[]"": ""AQID""}, 700]}]}");
        using GameServer server = new GameServer();
        server.Start();
        IContainer battle = StartBattle<MainSimulationTeamDeathMatchMode>("teamdeathmatch").container;
        List<int> shots = new List<int>();
        new FiringObserver(battle.Build<ObserverContext>()).AddAction((ref Simulation.FiringInfo info) => shots.Add(info.weaponId));
        List<string> alerts = new List<string>();
        battle.Build<Simulation.LockOnNotifierEngine>().AddLockAlertListener((target, sender, state, category) => alerts.Add(target + " " + sender + " " + state + " " + category));
        string received = StringResolver.ResolveString(1518542985);
        StartTests.RunUntil(() => Logged(received + typeof(LockStateChangedCommand)));

        Assert.Equal(new[] { battle.Build<MachineSpawner3>().GetMachine("Rival").healthState.GetCubeObject(new Byte3(10, 0, 10)).GetInstanceID() }, shots);
        Assert.Equal(new[] { "0 1 3 RocketLauncher" }, alerts);
        Assert.DoesNotContain(_log, message => message.Contains("Exception"));
    }

    [Fact]
    public void N3_TheBattleServersEchoedPingSetsHalfTheRoundTripOnThePingedPlayersMachineUpdater()
    {
        using BattleServer battleServer = StartTests.StartBattleServer("{\"connect\": [{\"event\": 28, \"data\": [1, 1, \"Rival\"]}, {\"event\": 64, \"data\": [{\"byte\": 1}, {\"byte\": 0}, {\"float\": 0.41}]}, {\"event\": 64, \"data\": [{\"byte\": 4}, {\"byte\": 0}, {\"float\": 0}]}]}");
        using GameServer server = new GameServer();
        server.Start();
        Assert.True(Program.Load("teamdeathmatch"));
        MachineUpdaterRegistry updaters = StartTests.SceneRoot<MainSimulationTeamDeathMatchMode>().container.Build<MachineUpdaterRegistry>();
        Assert.True(StartTests.RunUntil(() => updaters.HasUpdater(1) && updaters.GetUpdater(1).GetCurrentTime() != Time.time));
        float received = Time.time;
        EngineLoop.Run(3);

        Assert.InRange(updaters.GetUpdater(1).GetCurrentTime() - Time.time, (received - 0.51f) * 0.5f, (received - 0.41f) * 0.5f);
    }

    [Fact]
    public void N4_HoldingTheMapKeyOpensTheMiniMapForPingingAndReleasingItClosesIt()
    {
        using (GameServer server = new GameServer())
        {
            server.Start();
            MainSimulationSinglePlayerAI root = StartBattle<MainSimulationSinglePlayerAI>("singleplayer");
            Simulation.MiniMapView view = UnityEngine.Object.FindObjectOfType<Simulation.MiniMapView>();
            List<MMode> modes = Record(root.container.Build<MapModeController>());
            List<Mode> cursor = Record(root.container.Build<ICursorMode>());

            EngineLoop.LoadInput(new[] { (Time.frameCount + 2) + " axis SHOW_MAP 1", (Time.frameCount + 5) + " axis SHOW_MAP 0" });
            EngineLoop.Run(3);
            Assert.True(view.GetIsPingContextActive());
            Assert.Equal(new[] { MMode.ShowMap }, modes);
            EngineLoop.Run(3);
            Assert.Equal(new[] { MMode.ShowMap, MMode.HideMap }, modes);
            Assert.Equal(new[] { Mode.Free, Mode.Lock }, cursor);
            EngineLoop.Run(60);
            Assert.False(view.GetIsPingContextActive());
        }
    }

    [Fact]
    public void N4_ADestroyedPlayersMapClosesAndTheKeyNoLongerOpensIt()
    {
        using (GameServer server = new GameServer())
        {
            server.Start();
            MainSimulationSinglePlayerAI root = StartBattle<MainSimulationSinglePlayerAI>("singleplayer");
            List<MMode> modes = Record(root.container.Build<MapModeController>());
            StartTests.RunUntil(() => root.container.Build<ITargetRegistry>().HasLocalPlayer());
            int localPlayer = root.container.Build<ITargetRegistry>().GetLocalTargetId();

            EngineLoop.LoadInput(new[] { (Time.frameCount + 2) + " axis SHOW_MAP 1" });
            EngineLoop.Run(3);
            root.container.Build<CubeDamageEvents>().NotifyTargetRemoved(localPlayer);
            Assert.Equal(new[] { MMode.ShowMap, MMode.HideMap }, modes);
            EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " axis SHOW_MAP 0", (Time.frameCount + 3) + " axis SHOW_MAP 1" });
            EngineLoop.Run(5);

            Assert.Equal(new[] { MMode.ShowMap, MMode.HideMap }, modes);
        }
    }

    [Theory]
    [InlineData("singleplayer")]
    [InlineData("teamdeathmatch")]
    public void N4_APingKeyShowsAPingOnTheMiniMapWhereTheCameraLooksAndItIsCleanedUp(string scene)
    {
        using BattleServer battleServer = StartTests.StartBattleServer(@"{""connect"": [{""event"": 27, ""data"": [0, 0, ""Player""]}, {""event"": 63, ""data"": [{""byte"": 1}, {""byte"": 0}, {""float"": 0}]}],
            ""64"": [{""event"": 26, ""data"": [0, {""float[]"": [0, 0, 0, 1]}, {""float[]"": [0, 0, 0, 0, 0, 0, 0, 0, 0]}]}]}");
        using (GameServer server = new GameServer())
        {
            server.Start();
            if (scene == "singleplayer")
            {
                StartBattle<MainSimulationSinglePlayerAI>(scene);
            }
            else
            {
                StartBattle<MainSimulationTeamDeathMatchMode>(scene);
            }
            Simulation.MiniMapView map = UnityEngine.Object.FindObjectOfType<Simulation.MiniMapView>();
            StartTests.RunUntil(() => WeaponsTests.LocalWeapon("11") != null);

            EngineLoop.LoadInput(new[] { (Time.frameCount + 2) + " axis MAP_PING_DANGER 1", (Time.frameCount + 4) + " axis MAP_PING_DANGER 0" });
            EngineLoop.Run(6);
            Transform ping = map.transform.Find("dangerPing(Clone)");
            Assert.NotNull(ping);
            Assert.Equal(0f, ping.position.y, 3);
            Assert.Equal(0f, Vector3.Angle(Camera.main.transform.forward, ping.position - Camera.main.transform.position), 1);
            EngineLoop.Run(540);
            Assert.True(ping != null);
            EngineLoop.Run(100);

            Assert.True(ping == null);
        }
    }

    static List<MMode> Record(MapModeController mapMode)
    {
        List<MMode> modes = new List<MMode>();
        mapMode.OnSwitch += modes.Add;
        return modes;
    }

    static List<Mode> Record(ICursorMode cursorMode)
    {
        List<Mode> modes = new List<Mode>();
        cursorMode.OnSwitch += modes.Add;
        return modes;
    }

    [Fact]
    public void N5_AiMindsSpawnWithTheirSettingsDriveTheirPathAndSpawnPointsAreReserved()
    {
        using GameServer server = new GameServer();
        server.Start();
        IContainer container = StartBattle<MainSimulationSinglePlayerAI>("singleplayer").container;
        AIMindSpawner spawner = container.Build<AIMindSpawner>();
        Simulation.SinglePlayer.PathController small = GameObject.Find("AiPath").GetComponent<Simulation.SinglePlayer.PathController>();
        AiPath(container, true, new Vector3(50f, 0f, 0f));
        EngineLoop.Run(1);

        Simulation.SinglePlayer.AIMind mind = spawner.SpawnMind(new GameObject("ai"), new Svelto.DataStructures.FasterList<Transform>(), new AiSettings { maxDriveSpeed = 10f, maxTurningRate = 90f, isLargeMachine = true }, 60f, 5f, 1f);
        mind.aiIndex = 3;
        mind.nextPathNode = spawner.PickRandomPathNode(false);
        EngineLoop.Run(3);

        Assert.Equal(1, spawner.GetActiveMindCount());
        Assert.True(spawner.HasMindWithIndex(3));
        Assert.Equal(10f, mind.maxSpeed);
        Assert.True(mind.largeMachine);
        Assert.Equal(60f, mind.GetComponent<Simulation.SinglePlayer.RemoveAIAfterDelay>().totalLifeTime);
        Assert.Same(small, mind.nextPathNode.Controller);
        Assert.True(mind.transform.position.z > 0f);
        Assert.Null(spawner.PickRandomPathNode(false));
        Assert.NotNull(spawner.PickRandomPathNode(true));

        SpawnPointPoolBase pool = container.Build<SpawnPointPoolBase>();
        SpawningPoint[] points = { Point(true), Point(false), Point(false) };
        pool.SetSpawnPoints(1, points);
        Assert.Same(points[1], pool.GetSpawnPoint(1));
        Assert.Same(points[2], pool.GetSpawnPoint(1));
        Assert.Same(points[0], pool.GetSpawnPoint(1));
    }

    [Fact]
    public void N5_ARobotTheLobbyRoomSendsJoinsTheRosterAndSpawnsAnAiMindOnAFreePath()
    {
        using (GameServer server = new GameServer())
        {
            server.Start();
            IContainer container = StartBattle<MainSimulationSinglePlayerAI>("singleplayer").container;
            AIMindSpawner spawner = container.Build<AIMindSpawner>();
            StartTests.RunUntil(() => spawner.GetActiveMindCount() > 0);

            Simulation.SinglePlayer.AIMind mind = GameObject.Find("Bot").GetComponent<Simulation.SinglePlayer.AIMind>();
            Assert.False(mind.GetComponent<Simulation.IMachineOwnerComponent>().ownedByMe);
            Assert.True(mind.GetComponent<MachineState>().IsVisible());
            Assert.Equal(new[] { "Player", "Bot" }, container.Build<PlayerRosterService>().GetAllMachineData().ConvertAll(machine => machine.playerName));
            Assert.Equal(1, spawner.GetActiveMindCount());
            Assert.InRange(mind.aiIndex, 2, 100);
            Assert.True(spawner.HasMindWithIndex(mind.aiIndex));
            Assert.Same(GameObject.Find("AiPath").GetComponent<Simulation.SinglePlayer.PathController>(), mind.nextPathNode.Controller);
            Assert.Null(spawner.PickRandomPathNode(false));
            Assert.True(container.Build<ITargetRegistry>().IsRegistered(TargetType.Player, mind.aiIndex));
        }
    }

    [Fact]
    public void N5_TheBattleServerSpawnsTheRemoteMachineSwitchedOnUnderItsPlayersChildIdAndItsUnregistrationRemovesIt()
    {
        using BattleServer battleServer = StartTests.StartBattleServer(@"{
            ""connect"": [{""event"": 27, ""data"": [0, 0, ""Player""]}, {""event"": 28, ""data"": [1, 1, ""Rival""]}, {""event"": 63, ""data"": [{""byte"": 1}, {""byte"": 0}, {""float"": 0}]}],
            ""64"": [
                {""event"": 26, ""data"": [0, {""float[]"": [0, 0, 0, 1]}, {""float[]"": [0, 0, 0, 0, 0, 0, 0, 0, 0]}]},
                {""event"": 26, ""data"": [1, {""float[]"": [0, 0, 0, 1]}, {""float[]"": [10, 0, 10, 0, 0, 0, 0, 0, 0]}]}],
            ""31"": [{""event"": 33, ""data"": [1]}]}");
        using GameServer server = new GameServer();
        server.Start();
        IContainer battle = StartBattle<MainSimulationTeamDeathMatchMode>("teamdeathmatch").container;
        MachineContext rival = battle.Build<MachineSpawner3>().GetMachine("Rival");
        Rigidbody body = rival.trackedItems[0].primaryRigidbody;
        ITargetRegistry targets = battle.Build<ITargetRegistry>();
        StartTests.RunUntil(() => rival.machineObject.activeSelf && targets.HasLocalPlayer());

        Assert.Equal(2, rival.ownerIndex);
        Assert.Equal(2, battle.Build<ParentChildIndex>().GetValue(TargetType.Player, 1));
        Assert.Same(body, battle.Build<TargetRigidbodyRegistry>().GetRigidbody(TargetType.Player, 2));
        Assert.False(body.GetComponent<Simulation.IMachineOwnerComponent>().ownedByMe);
        Assert.Equal(10f, body.position.x + body.centerOfMass.x, 1);
        Assert.NotNull(battle.Build<ClientRegistry>().GetInputHistory(1));

        EngineLoop.LoadInput(new[] { (Time.frameCount + 2) + " axis VERTICAL 1" });
        StartTests.RunUntil(() => !targets.IsRegistered(TargetType.Player, 1));

        Assert.False(targets.IsRegistered(TargetType.Player, 1));
        Assert.False(battle.Build<ParentChildIndex>().HasParent(TargetType.Player, 2));
        Assert.False(battle.Build<GameObjectMap>().ContainsObject(TargetType.Player, body.gameObject));
        Assert.Null(battle.Build<ClientRegistry>().GetInputHistory(1));
        Assert.True(targets.HasLocalPlayer());
        Assert.DoesNotContain(_log, message => message.Contains("Exception"));
    }

    [Fact]
    public void N5_TheSinglePlayerBattleStartsOnceItsMachinesAreLoaded()
    {
        using GameServer server = new GameServer();
        server.Start();
        IContainer container = StartBattle<MainSimulationSinglePlayerAI>("singleplayer").container;
        BattleStatusSource status = container.Build<BattleStatusSource>();
        StartTests.RunUntil(() => status.IsBattleActive());
        float elapsed = container.Build<GameTimer>().GetElapsedTime();
        EngineLoop.Run(5);

        Assert.True(status.IsBattleActive());
        Assert.True(container.Build<MachineSpawner3>().GetMachine("Player").machineObject != null);
        Assert.True(container.Build<GameTimer>().GetElapsedTime() > elapsed);
    }

    [Fact]
    public void N6_RequestsSendTheirOperationToTheServerAndParseTheAnswer()
    {
        using (GameServer server = new GameServer())
        {
            server.Start();
            IContainer container = StartBattle<MainSimulationSinglePlayerAI>("singleplayer").container;
            IServiceRequestFactory requests = container.Build<IServiceRequestFactory>();
            bool? confirmed = null;
            BalanceRecord record = null;
            DateTime? serverTime = null;
            List<string> answered = new List<string>();
            IOperationRequest release = ((IServiceRequestFactory)container.Build<IFactoryRegistry>()).Create<IOperationRequest>();
            release.Inject(new LabelInfo("Bot", false));
            release.SetAnswer(new ServiceAnswer(() => answered.Add("release"))).Execute();
            ((IAnswerOnComplete)((IServiceRequestFactory)container.Build<DataServiceFactory>()).Create<IOperationRequest2>()).SetAnswer(new ServiceAnswer(() => answered.Add("progress"))).Execute();
            ((IServiceRequestFactory)container.Build<IFactoryRegistry>()).Create<IPhotonRequest>().SetAnswer(new ServiceAnswer(() => answered.Add("leave"))).Execute();
            StartTests.RunUntil(() => answered.Count == 3);
            requests.Create<ConfirmRequest>().SetAnswer(new ServiceAnswer<bool>(value => confirmed = value)).Execute();
            IDictionaryRequest balance = requests.Create<IDictionaryRequest>();
            balance.Inject(new Dictionary<uint, uint> { { 7u, 1u } });
            balance.SetAnswer(new ServiceAnswer<BalanceRecord>(value => record = value)).Execute();
            requests.Create<ServerTimeRequest>().SetAnswer(new ServiceAnswer<DateTime>(value => serverTime = value)).Execute();
            StartTests.RunUntil(() => confirmed != null && record != null && serverTime != null);

            Assert.Equal(new[] { "release", "progress", "leave" }, answered);
            Assert.True(confirmed);
            Assert.Equal(900u, record.Balance.softCurrency);
            Assert.Equal(3u, record.UpgradeLevels[7u]);
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(1797552000000).UtcDateTime, serverTime);
        }
    }

    [Fact]
    public void N6_AnAnswerWithoutItsParametersOrALostConnectionReachesTheFailureCallback()
    {
        string responses = Responses(table => table["102"] = new JsonObject());
        using (GameServer server = new GameServer(null, responses))
        {
            server.Start();
            IServiceRequestFactory requests = StartBattle<MainSimulationSinglePlayerAI>("singleplayer").container.Build<IServiceRequestFactory>();
            List<ServiceBehaviour> failures = new List<ServiceBehaviour>();
            bool succeeded = false;
            requests.Create<ConfirmRequest>().SetAnswer(new ServiceAnswer<bool>(value => succeeded = true, failures.Add)).Execute();
            StartTests.RunUntil(() => failures.Count > 0);
            ConfirmRequest lost = requests.Create<ConfirmRequest>();
            lost.SetAnswer(new ServiceAnswer<bool>(value => succeeded = true, failures.Add));
            ((IPhotonOperation)lost).HandleError(new Exception("lost"));

            Assert.False(succeeded);
            Assert.Equal(2, failures.Count);
            Assert.IsType<KeyNotFoundException>(failures[0].exceptionThrown);
            Assert.Equal("lost", failures[1].exceptionThrown.Message);
        }
        File.Delete(responses);
    }

    static TRoot StartBattle<TRoot>(string scene) where TRoot : class, ICompositionRoot, new()
    {
        ErrorWindow.ClearAllMessages();
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        Assert.True(Program.Load(scene));
        EngineLoop.Run(3);
        return StartTests.SceneRoot<TRoot>();
    }

    internal static string Responses(Action<JsonObject> change)
    {
        JsonObject table = JsonNode.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), GameServer.ResponsesFileName))).AsObject();
        change(table);
        string path = Path.Combine(Path.GetTempPath(), "responses-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, table.ToJsonString());
        return path;
    }

    static Simulation.SinglePlayer.PathController AiPath(IContainer container, bool large, Vector3 position)
    {
        GameObject holder = new GameObject("path");
        holder.SetActive(false);
        Simulation.SinglePlayer.PathController path = holder.AddComponent<Simulation.SinglePlayer.PathController>();
        Simulation.SinglePlayer.PathNode node = new GameObject("node").AddComponent<Simulation.SinglePlayer.PathNode>();
        node.transform.position = position;
        path.nodes = new[] { node };
        path.IsLargePath = large;
        container.Inject(path);
        holder.SetActive(true);
        return path;
    }

    static SpawningPoint Point(bool outsideFusionShield)
    {
        SpawningPoint point = new GameObject("spawn").AddComponent<SpawningPoint>();
        point.isOutsideFusionShield = outsideFusionShield;
        return point;
    }

    static List<NetworkEvent> Record(CommandDispatcher2 dispatcher, params NetworkEvent[] networkEvents)
    {
        List<NetworkEvent> events = new List<NetworkEvent>();
        foreach (NetworkEvent networkEvent in networkEvents)
        {
            dispatcher.Dispatch(networkEvent, new RecordCommand(events, networkEvent));
        }
        return events;
    }

    static byte[] Motion(int playerId)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(playerId);
                writer.Write((short)256);
                writer.Write((short)0);
                writer.Write((short)512);
                for (int i = 0; i < 9; i++)
                {
                    writer.Write((short)0);
                }
                writer.Write(42);
                writer.Write(1f);
                writer.Write(3.5f);
                writer.Write((byte)255);
            }
            return stream.ToArray();
        }
    }

    sealed class RecordCommand : ICommand
    {
        readonly List<NetworkEvent> _events;
        readonly NetworkEvent _networkEvent;

        public RecordCommand(List<NetworkEvent> events, NetworkEvent networkEvent)
        {
            _events = events;
            _networkEvent = networkEvent;
        }

        public void Execute()
        {
            _events.Add(_networkEvent);
        }
    }

    sealed class TextCommand : IInjectableCommand<SpawnPointRequest>
    {
        public readonly List<string> texts = new List<string>();
        public readonly List<int> senders = new List<int>();
        SpawnPointRequest _data;

        public ICommand Inject(SpawnPointRequest data)
        {
            _data = data;
            return this;
        }

        public void Execute()
        {
            texts.Add(_data.text);
            senders.Add(_data.senderPlayerId);
        }
    }
}
