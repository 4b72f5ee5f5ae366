using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ExitGames.Client.Photon;
using NetworkEvents;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using UdpKit;
using UnityEngine;
using Xunit;

public class NetworkTests : IDisposable
{
    public NetworkTests()
    {
        EngineLoop.Reset();
        BoltLauncher.Shutdown();
    }

    public void Dispose()
    {
        BoltLauncher.Shutdown();
    }

    [Fact]
    public void N1_TheLobbyIsReadyOnceAllMachinesLoadAndARefusedConfirmationLeavesIt()
    {
        ErrorWindow.ClearAllMessages();
        Authentication.User.Logout();
        ContextNotifier notifier = new ContextNotifier();
        IContainer container = Lobby(notifier);
        CoordinatorBase coordinator = container.Build<CoordinatorBase>();
        int ready = 0;
        IEffectsPool localPlayer = null;
        coordinator.AddReadyListener(() => ready++);
        coordinator.SetLocalPlayerReadyListener(pool => localPlayer = pool);

        WaitForTheRequestQueueToGoIdle();
        notifier.NotifyFrameworkInitialized();
        Stopwatch clock = Stopwatch.StartNew();
        while (ErrorWindow.currentMessage == null && clock.ElapsedMilliseconds < 5000)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        PhotonRequestQueue.GetInstance().Flush();

        Assert.Equal(1, ready);
        Assert.Same(container.Build<IEffectsPool>(), localPlayer);
        Assert.NotNull(ErrorWindow.currentMessage);
        container.Build<GameTimer>().Tick(1f);
        Assert.Equal(1f, container.Build<GameTimer>().GetElapsedTime());
        ErrorWindow.Close(false);
        container.Build<GameTimer>().Tick(1f);
        Assert.Equal(1f, container.Build<GameTimer>().GetElapsedTime());
        Assert.Equal((int)Simulation.GameStateResult.Quit, container.Build<GameStateService>().ryn());
        Assert.Equal(WorldSwitchMode.Mothership, container.Build<GameModeProvider>().SwitchingTo);
    }

    [Fact]
    public void N1_TheGameStartClosesThePlayerListsOnce()
    {
        IContainer container = Lobby(new ContextNotifier());
        container.Bind<AvatarInjectorService>().AsSingle<LobbyPlayerListPresenter>();
        LobbyPlayerListPresenter presenter = (LobbyPlayerListPresenter)container.Build<AvatarInjectorService>();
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
    public void N2_TheBoltClientConnectsSyncsAMachineAndAnnouncesTheDisconnection()
    {
        IContainer container = Battle();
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
        ServiceLocator.GetInstance().Resolve<RobotStreamContainerBolt>().StreamDataReceived(RobotStreamContainerBolt.RobotMotionChannel, BoltNetwork.server, new UdpStreamData { Data = Snapshot(42, 3.5f) });
        client.Disconnect();

        Assert.Equal(42, container.Build<MachineSyncHandler>().LastSnapshot.frameIndex);
        Assert.Equal(3.5f, container.Build<MachineSyncHandler>().LastSnapshot.speed);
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
        IContainer container = Battle();
        container.Bind<NetworkEventSender>().AsSingle<NetworkEventBridge>();
        NetworkEventSender sender = container.Build<NetworkEventSender>();
        TextCommand command = new TextCommand();
        sender.RegisterCommand<SpawnPointRequest>(NetworkEvent.OnConnectedToRoom, command);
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

        EventRouterClientBolt.OutgoingEvent[] sent = router.outgoing.ToArray();
        Assert.Equal(2, sent.Length);
        Assert.True(sent[0].reliable);
        Assert.False(sent[1].reliable);
        Assert.Equal("base", new SpawnPointRequest(sent[0].data).text);
        Assert.Equal(new[] { "abc" }, command.texts);
        Assert.Equal(new[] { 1 }, command.senders);
    }

    [Fact]
    public void N3_NothingIsSentWhileDisconnected()
    {
        IContainer container = Battle();
        container.Bind<NetworkEventSender>().AsSingle<NetworkEventBridge>();
        NetworkEventSender sender = container.Build<NetworkEventSender>();
        EventRouterClientBolt router = ServiceLocator.GetInstance().Resolve<EventRouterClientBolt>();
        router.outgoing.Clear();

        sender.SendEvent(NetworkEvent.OnConnectedToRoom, new SpawnPointRequest("base"));

        Assert.Empty(router.outgoing);
    }

    [Fact]
    public void N4_HoldingTheMapKeyOpensTheMiniMapForPingingAndReleasingItClosesIt()
    {
        IContainer container = Pings(out MiniMapView view, out List<MMode> modes, out List<Mode> cursor);

        EngineLoop.LoadInput(new[] { "2 axis SHOW_MAP 1", "4 axis SHOW_MAP 0" });
        EngineLoop.Run(3);
        Assert.True(view.canPing);
        Assert.True(view.pingContextActive);
        EngineLoop.Run(2);

        Assert.False(view.canPing);
        Assert.False(view.pingContextActive);
        Assert.Equal(2, view.toggles);
        Assert.Equal(new[] { MMode.ShowMap, MMode.HideMap }, modes);
        Assert.Equal(new[] { Mode.Free, Mode.Lock }, cursor);
    }

    [Fact]
    public void N4_ADestroyedPlayerCannotPingUntilItRespawns()
    {
        IContainer container = Pings(out MiniMapView view, out List<MMode> modes, out List<Mode> cursor);

        EngineLoop.LoadInput(new[] { "2 axis SHOW_MAP 1", "4 axis SHOW_MAP 0", "5 axis SHOW_MAP 1", "7 axis SHOW_MAP 0", "8 axis SHOW_MAP 1" });
        EngineLoop.Run(2);
        container.Build<CubeDamageEvents>().NotifyTargetRemoved(5);
        Assert.False(view.canPing);
        EngineLoop.Run(5);
        Assert.False(view.canPing);
        container.Build<CubeEventsRegistry>().pvu(new CubeChangedData(5, "pilot", 0, true, null, false));
        EngineLoop.Run(1);

        Assert.True(view.canPing);
        Assert.Equal(new[] { MMode.ShowMap, MMode.HideMap, MMode.ShowMap }, modes);
        Assert.Equal(new[] { Mode.Free, Mode.Lock, Mode.Free }, cursor);
    }

    [Fact]
    public void N5_AiMindsSpawnWithTheirSettingsDriveTheirPathAndSpawnPointsAreReserved()
    {
        IContainer container = new ContextContainer(new ContextNotifier());
        container.Bind<Svelto.Factories.IMonoBehaviourFactory>().AsSingle(new Svelto.Context.Legacy.MonoBehaviourFactory(new Hierarchy(container)));
        container.Bind<CommandBuilder>().AsSingle<CommandFactory>();
        container.Bind<SpawnPointPoolBase>().AsSingle<SpawnPointPool>();
        container.BindSelf<AIMindSpawner>();
        container.BindSelf<CubeDamageEvents>();
        container.BindSelf<ITargetRegistry>();
        AIMindSpawner spawner = container.Build<AIMindSpawner>();
        Simulation.SinglePlayer.PathController small = AiPath(container, false, new Vector3(0f, 0f, 100f));
        AiPath(container, true, new Vector3(50f, 0f, 0f));
        EngineLoop.Run(1);

        Simulation.SinglePlayer.AIMind mind = spawner.SpawnMind(new GameObject("ai"), new Svelto.DataStructures.FasterList<Transform>(), new AiSettings { vcf = 10f, vcg = 90f, vce = true }, 60f, 5f, 1f);
        mind.aiIndex = 3;
        mind.nextPathNode = spawner.PickRandomPathNode(false);
        EngineLoop.Run(3);

        Assert.Equal(1, spawner.GetActiveMindCount());
        Assert.True(spawner.HasMindWithIndex(3));
        Assert.Equal(10f, mind.maxSpeed);
        Assert.True(mind.largeMachine);
        Assert.Equal(60f, mind.GetComponent<Simulation.SinglePlayer.RemoveAIAfterDelay>().totalLifeTime);
        Assert.Same(small.nodes[0], mind.nextPathNode);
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
    public void N6_RequestsSendTheirOperationToTheServerAndParseTheAnswer()
    {
        using (GameServer server = new GameServer())
        using (ServerLink link = new ServerLink(server))
        {
            server.Start();
            ConnectionStatusRequest status = new ConnectionStatusRequest();
            StatusInfo statusInfo = null;
            status.SetAnswer(new ServiceAnswer<StatusInfo>(info => statusInfo = info));
            ServerFlagRequest flag = new ServerFlagRequest();
            bool? confirmed = null;
            flag.SetAnswer(new ServiceAnswer<bool>(value => confirmed = value));
            SyncBalanceRequest balance = new SyncBalanceRequest();
            balance.Inject(new Dictionary<uint, uint> { { 26u, 1u } });
            BalanceRecord record = null;
            balance.SetAnswer(new ServiceAnswer<BalanceRecord>(value => record = value));

            Assert.Equal(20, link.Send(status).OperationCode);
            Assert.Equal(102, link.Send(flag).OperationCode);
            Assert.Equal(64, link.Send(balance).OperationCode);

            Assert.False(statusInfo.GetFlag());
            Assert.True(confirmed);
            Assert.Equal(250u, record.Balance.softCurrency);
            Assert.Equal(3u, record.UpgradeLevels[26u]);
        }
    }

    [Fact]
    public void N6_AnAnswerWithoutItsParametersOrALostConnectionReachesTheFailureCallback()
    {
        string responses = Path.Combine(Path.GetTempPath(), "responses-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(responses, "{}");
        using (GameServer server = new GameServer(null, responses))
        using (ServerLink link = new ServerLink(server))
        {
            server.Start();
            ServerFlagRequest flag = new ServerFlagRequest();
            List<ServiceBehaviour> failures = new List<ServiceBehaviour>();
            bool succeeded = false;
            flag.SetAnswer(new ServiceAnswer<bool>(value => succeeded = true, failures.Add));
            ServerFlagRequest lost = new ServerFlagRequest();
            lost.SetAnswer(new ServiceAnswer<bool>(value => succeeded = true, failures.Add));

            link.Send(flag);
            ((IPhotonOperation)lost).HandleError(new Exception("lost"));

            Assert.False(succeeded);
            Assert.Equal(2, failures.Count);
            Assert.IsType<KeyNotFoundException>(failures[0].exceptionThrown);
            Assert.Equal("lost", failures[1].exceptionThrown.Message);
        }
        File.Delete(responses);
    }

    static void WaitForTheRequestQueueToGoIdle()
    {
        PhotonRequestQueue.GetInstance().Flush();
        System.Threading.Thread.Sleep(1100);
    }

    static IContainer Lobby(ContextNotifier notifier)
    {
        IContainer container = new ContextContainer(notifier);
        container.Bind<CoordinatorBase>().AsSingle<LobbyEntryCoordinator>();
        container.Bind<IServiceRequestFactory>().AsSingle<ServiceRequestFactory2>();
        container.Bind<IEffectsPool>().AsSingle<EffectsPool>();
        container.Bind<CommandBuilder>().AsSingle<CommandFactory>();
        container.Bind<NetworkEventSender>().AsSingle<NetworkEventBridge>();
        container.Bind<ICursorMode>().AsSingle<CursorModeController>();
        container.Bind<IDispatchWorldSwitching>().AsSingle<GameModeProvider>();
        container.Bind<IGuiNavigator>().AsSingle<GuiScreenManager>();
        container.BindSelf<CursorLockService>();
        container.BindSelf<GameModeProvider>();
        container.BindSelf<GameStateService>();
        container.BindSelf<MachineSpawner3>();
        container.BindSelf<GameTimer>();
        container.BindSelf<PlayerRosterService>();
        container.BindSelf<CubeEventsRegistry>();
        container.BindSelf<ITargetRegistry>();
        container.BindSelf<ObjectIndexRegistry>();
        return container;
    }

    static IContainer Pings(out MiniMapView view, out List<MMode> modes, out List<Mode> cursor)
    {
        IContainer container = new ContextContainer(new ContextNotifier());
        container.Bind<ICursorMode>().AsSingle<CursorModeController>();
        container.Bind<MapModeController>().AsSingle<MapModeComponent>();
        container.BindSelf<CharacterInputComponent2>();
        container.BindSelf<CubeEventsRegistry>();
        container.BindSelf<CubeDamageEvents>();
        container.BindSelf<ITargetRegistry>();
        container.BindSelf<BoolSignal>();
        container.Build<ITargetRegistry>().RegisterTarget(TargetType.Player, 5, 0);
        container.Build<ITargetRegistry>().SetLocalPlayerId(5);
        Svelto.Ticker.FrameTicker ticker = new Svelto.Ticker.FrameTicker();
        Svelto.ES.Legacy.EnginesRoot enginesRoot = new Svelto.ES.Legacy.EnginesRoot();
        InputEngine inputEngine = new InputEngine(null, new IInputPlugin[] { new KeyboardInput(container.Build<ICursorMode>()), new TouchInput(), new GamepadInput(), new MouseInput() });
        enginesRoot.AddEngine(inputEngine);
        ticker.Add(inputEngine);
        MiniMapPingController miniMapPingController = container.Inject(new MiniMapPingController());
        enginesRoot.AddEngine(miniMapPingController);
        ticker.Add(miniMapPingController);
        view = new MiniMapView();
        enginesRoot.AddComponent(view);
        enginesRoot.AddComponent(container.Build<MapModeController>());
        enginesRoot.AddComponent(container.Build<CharacterInputComponent2>());
        List<MMode> switched = new List<MMode>();
        container.Build<MapModeController>().OnSwitch += switched.Add;
        modes = switched;
        List<Mode> cursorModes = new List<Mode>();
        container.Build<ICursorMode>().OnSwitch += cursorModes.Add;
        cursor = cursorModes;
        return container;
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

    static IContainer Battle()
    {
        IContainer container = new ContextContainer(new ContextNotifier());
        container.BindSelf<ObjectIndexRegistry>();
        container.BindSelf<MachineSyncHandler>();
        return container;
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

    static byte[] Snapshot(int frameIndex, float speed)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                for (int i = 0; i < 12; i++)
                {
                    writer.Write((short)0);
                }
                writer.Write(frameIndex);
                writer.Write(1f);
                writer.Write(speed);
                writer.Write((byte)255);
            }
            return stream.ToArray();
        }
    }

    sealed class Hierarchy : Svelto.Context.Legacy.IUnityContextHierarchyChangedListener
    {
        readonly IContainer _container;

        public Hierarchy(IContainer container)
        {
            _container = container;
        }

        public void OnMonobehaviourAdded(MonoBehaviour component)
        {
            _container.Inject(component);
        }

        public void OnMonobehaviourRemoved(MonoBehaviour component)
        {
        }
    }

    sealed class MiniMapView : Simulation.IMiniMapViewComponent
    {
        public bool canPing;
        public bool pingContextActive;
        public bool zoomed;
        public int toggles;

        public Vector2 GetPixelOffset()
        {
            return Vector2.zero;
        }

        public float GetScaledHalfMapSize()
        {
            return 100f;
        }

        public float GetUnscaledHalfMapSize()
        {
            return 100f;
        }

        public bool GetIsPingContextActive()
        {
            return pingContextActive;
        }

        public void SetIsPingContextActive(bool active)
        {
            pingContextActive = active;
        }

        public bool GetIsMinimapZoomed()
        {
            return zoomed;
        }

        public void SetCanPing(bool value)
        {
            canPing = value;
        }

        public float GetCloseTime()
        {
            return 0f;
        }

        public Texture2D GetPingMouseCursor()
        {
            return null;
        }

        public Texture2D GetDefaultMouseCursor()
        {
            return null;
        }

        public void ToggleMinimap()
        {
            zoomed = !zoomed;
            toggles++;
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
            senders.Add(_data.xwe);
        }
    }

    sealed class ServerLink : IPhotonPeerListener, IDisposable
    {
        readonly PhotonPeer _peer;
        readonly GameServer _server;
        OperationResponse _response;
        StatusCode _status;

        public ServerLink(GameServer server)
        {
            _server = server;
            _peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
        }

        public OperationResponse Send(IPhotonOperation operation)
        {
            if (_peer.PeerState != PeerStateValue.Connected)
            {
                _peer.Connect(GameServerSetting.Address, "test");
                Pump(() => _status == StatusCode.Connect);
            }
            _response = null;
            Assert.True(_peer.OpCustom(operation.CreateRequest(), true, 0, false));
            Pump(() => _response != null);
            operation.HandleResponse(_response);
            return _response;
        }

        void Pump(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < 5000, "the server stand-in did not answer");
                _peer.Service();
                System.Threading.Thread.Sleep(2);
            }
        }

        public void DebugReturn(DebugLevel level, string message)
        {
        }

        public void OnOperationResponse(OperationResponse operationResponse)
        {
            _response = operationResponse;
        }

        public void OnStatusChanged(StatusCode statusCode)
        {
            _status = statusCode;
        }

        public void OnEvent(EventData eventData)
        {
        }

        public void Dispose()
        {
            _peer.Disconnect();
        }
    }
}
