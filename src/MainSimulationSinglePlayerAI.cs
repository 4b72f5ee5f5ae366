/*
 * Sets up a practice match against bots by filling the container, engines and startup for that
 * mode. SetUpContainerForContext registers the gameplay bindings, and
 * SetupNetworkContainerForContext binds NetworkEventSender, NetworkEventDispatcher3,
 * SpawnPointPoolBase and IServerTimeClient to LocalNetworkEventSender,
 * LocalNetworkEventDispatcher, LocalSpawnPointPool and UnityServerTimeClient.
 * SetUpEntitySystemForContextLegacy creates the ping and minimap engines, fills their dependencies
 * through Inject, adds each to enginesRoot and most of them to _tickEngine, then adds the input
 * and map components. BuildClassesForContext builds the session, spawning and lobby classes from
 * those bindings and runs LocalStartup once the bound coordinator is ready.
 */
using JetBrains.Annotations;
using Simulation;
using Svelto.ServiceLayer;

public sealed class MainSimulationSinglePlayerAI :
    MainSimulation
{
    /// <summary>
    /// Holds the factory injected in BuildClassesForContext; UsedImplicitly keeps JetBrains code
    /// analysis from reporting the field as never read.
    /// </summary>
    [UsedImplicitly]
    NetworkPlayerFactory _networkPlayerFactory;

    public MainSimulationSinglePlayerAI()
    {}
    /// <summary>
    /// Nothing to prepare here; the team mode uses Init to set its observer flag.
    /// </summary>
    protected override void Init()
    {}

    public override void SetUpContainerForContext()
    {
        container.BindSelf<WorldSwitchFlag>();
        container.BindSelf<AIMindSpawner>();
        container.BindSelf<PhysicsSyncRegistrar>();
        container.BindSelf<aeb>();
        // AsSingle makes the container hand out one shared controller, so the pause menu later
        // registered as a GUI screen is the same instance other consumers receive.
        container.Bind<IPauseMenuController>().AsSingle<PauseMenuController2>(new PauseMenuController2(new TransitionDispatcher()));
        container.Bind<TargetBehaviour>().AsSingle<RespawnTooltipPresenter>();
        container.Bind<CommandDispatcher>().AsSingle<FrameworkStateLogger>();
        container.Bind<IServiceRequestFactory>().AsSingle<LocalServiceRequestFactory>();
        container.Bind<CombatEventSource>().AsSingle<LocalCombatEventSource>();
        container.Bind<ILabelAnimator>().AsSingle<PlayerNameLabelUpdater>();
        container.Bind<CoordinatorBase>().AsSingle<LobbyEntryCoordinator>();
        container.BindSelf<OverclockerGraphicalEffects>();
        container.Bind<IHandleOverclockLevelView>().AsSingle<OverclockLevelPresenter>();
        container.BindSelf<SinglePlayerSession>();
        container.BindSelf<RespawnPlayerController>();
        container.BindSelf<SessionStateService>();
        container.BindSelf<SessionEventService>();
        container.BindSelf<LobbyController>();
        container.BindSelf<RandomSource>();
        container.BindSelf<MachineSpawner2>();
        container.BindSelf<CharacterInputComponent2>();
        container.BindSelf<InputStateService>();
        container.BindSelf<FloatBroadcaster>();
        container.BindSelf<PingEvent>();
        container.BindSelf<PingRelay>();
        container.BindSelf<SpawnEventSource>();
        container.Bind<ServiceHostFactory>().AsSingle<ViewFactoryProvider>();
        container.Bind<IFactoryRegistry>().AsSingle<ServiceRequestRelations>();
        container.Bind<ServiceHostContext>().AsSingle<DependencyBindings>();
        container.Bind<ChatPresenterBase>().AsSingle<TeamChatChannel>();
        container.Bind<GuiInputController>().AsSingle<GuiInputController>(new GuiInputController());
        container.Bind<IEffectsPool>().AsSingle<EffectsPool>();
        container.BindSelf<PracticeCrateAwardBarPresenter>();
        container.BindSelf<RespawnHealEffects>();
        container.BindSelf<ItemService>();
        container.BindSelf<AimPointTicker>();
    }

    public override void SetupNetworkContainerForContext()
    {
        container.Bind<NetworkEventSender>().AsSingle<LocalNetworkEventSender>();
        container.Bind<NetworkEventDispatcher3>().AsSingle<LocalNetworkEventDispatcher>();
        container.Bind<SpawnPointPoolBase>().AsSingle<LocalSpawnPointPool>();
        container.Bind<IServerTimeClient>().AsSingle<UnityServerTimeClient>();
        container.BindSelf<BuildModeService>();
        container.Inject<AvatarAtlasLoader>(new AvatarAtlasLoader());
    }

    public override void SetupTickablesForContext()
    {
        _tickEngine.Add(container.Build<BattleStatusSource>());
    }

    public override void SetUpEntitySystemForContext()
    {}

    public override void SetUpEntitySystemForContextLegacy()
    {
        guiNavigator.RegisterScreens(new GuiScreenBase[] { container.Build<IPauseMenuController>() as GuiScreenBase });
        // Each engine follows the same steps: create it, let Inject fill its dependencies, add it
        // to enginesRoot, and also add it to _tickEngine when it needs ticking; MapPingEngine and
        // PingInputEngine go to enginesRoot only.
        var mapPingEngine = container.Inject<MapPingEngine>(new MapPingEngine());
        enginesRoot.AddEngine(mapPingEngine);
        var pingCleanupEngine = container.Inject<PingCleanupEngine>(new PingCleanupEngine());
        enginesRoot.AddEngine(pingCleanupEngine);
        _tickEngine.Add(pingCleanupEngine);
        var pingSpawnEngine = container.Inject<PingSpawnEngine>(new PingSpawnEngine());
        enginesRoot.AddEngine(pingSpawnEngine);
        _tickEngine.Add(pingSpawnEngine);
        var pingInputEngine = container.Inject<PingInputEngine>(new PingInputEngine());
        enginesRoot.AddEngine(pingInputEngine);
        var pingAudioEngine = container.Inject<PingAudioEngine>(new PingAudioEngine());
        enginesRoot.AddEngine(pingAudioEngine);
        _tickEngine.Add(pingAudioEngine);
        var miniMapPingController = container.Inject<MiniMapPingController>(new MiniMapPingController());
        enginesRoot.AddEngine(miniMapPingController);
        _tickEngine.Add(miniMapPingController);
        var miniMapPingEngine = container.Inject<MiniMapPingEngine>(new MiniMapPingEngine());
        enginesRoot.AddEngine(miniMapPingEngine);
        _tickEngine.Add(miniMapPingEngine);
        var pingIndicatorEngine = container.Inject<PingIndicatorEngine>(new PingIndicatorEngine());
        enginesRoot.AddEngine(pingIndicatorEngine);
        _tickEngine.Add(pingIndicatorEngine);
        // Build lets the container create these components, so CharacterInputComponent2 and
        // WorldSwitchFlag come from the BindSelf registrations above; they are added with
        // AddComponent, not AddEngine.
        var mapModeController = container.Build<MapModeController>();
        enginesRoot.AddComponent(mapModeController);
        var characterInputComponent = container.Build<CharacterInputComponent2>();
        enginesRoot.AddComponent(characterInputComponent);
        var pingHoldInput = container.Build<PingHoldInput>();
        enginesRoot.AddComponent(pingHoldInput);
        var worldSwitchFlag = container.Build<WorldSwitchFlag>();
        enginesRoot.AddComponent(worldSwitchFlag);
    }

    public override void BuildGameObjects()
    {
        // Builds one object, named through StringResolver, before the base class builds its own
        // objects; the team mode builds the same object after its match-only one.
        _gameObjectFactory.Build(StringResolver.ResolveString(1518540205));
        base.BuildGameObjects();
    }

    public override void BuildClassesForContext()
    {
        // These classes are built before the coordinator, so they already exist when its ready
        // callback starts LocalStartup.
        container.Build<SinglePlayerSession>();
        container.Build<RespawnPlayerController>();
        _networkPlayerFactory = container.Inject<NetworkPlayerFactory>(new NetworkPlayerFactory());
        container.Build<LobbyController>();
        container.Build<MachineSpawner2>();
        // WhenReady defers LocalStartup until the bound LobbyEntryCoordinator is ready;
        // LocalStartup receives only the container, whereas the team mode also passes the
        // callback's value on to NetworkStartup.
        container.Build<CoordinatorBase>().SetLocalPlayerReadyListener
        (effectsPool =>
        {
            new LocalStartup(container).Start();
        });
    }
}
