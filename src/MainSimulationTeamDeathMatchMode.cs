/*
 * Configures the container, tick loop and engines for a team match played over the network. Init
 * sets _showBattleLeftObserver to true, and that flag gates binding, ticking and building the
 * battle-left observer pieces in SetUpContainerForContext, SetupTickablesForContext and
 * BuildClassesForContext, so Init must run before those hooks for them to be included.
 * PauseMenuController2 and BattleLeftEventObserver are both given the same TransitionDispatcher,
 * _battleLeftObserver, so they work on one instance. SetUpEntitySystemForContextLegacy adds the
 * message, ping, minimap, surrender and input pieces and registers TeamBaseAudioHandler for
 * framework start and teardown. BuildClassesForContext builds the match services and starts
 * NetworkStartup once the coordinator is ready.
 */
using Simulation;
using Svelto.ServiceLayer;

public class MainSimulationTeamDeathMatchMode : MainSimulation
{
    /// <summary>
    /// Created with the object so it exists when SetUpContainerForContext hands it to
    /// PauseMenuController2; the same dispatcher later goes into BattleLeftEventObserver.
    /// </summary>
    TransitionDispatcher _battleLeftObserver = new TransitionDispatcher();
    /// <summary>
    /// Built in SetUpEntitySystemForContextLegacy, where it is both added to enginesRoot and
    /// registered as a GUI screen next to the pause menu.
    /// </summary>
    AvatarRegistrarService _avatarRegistrar;
    TeamBaseAudioHandler _lifecycleListener;
    bool _showBattleLeftObserver;

    public MainSimulationTeamDeathMatchMode()
    {}

    protected override void Init()
    {
        // Nothing else in this class writes the flag, so the gated blocks in the container,
        // tickable and class hooks run whenever Init has run before them.
        _showBattleLeftObserver = true; 
    }

    public override void SetUpContainerForContext()
    {
        container.Bind<IServiceRequestFactory>().AsSingle<ServiceRequestFactory2>();
        container.Bind<CommandDispatcher>().AsSingle<FrameworkStateLogger>();
        container.Bind<IEffectsPool>().AsSingle<MatchEffectsPool>();
        // The container serves this prebuilt controller instead of creating one, so that it holds
        // the shared _battleLeftObserver dispatcher.
        container.Bind<IPauseMenuController>().AsSingle<PauseMenuController2>(new PauseMenuController2(_battleLeftObserver));
        container.Bind<CombatEventSource>().AsSingle<MatchCombatEventSource>();
        container.BindSelf<AvatarRegistrarService>();
        container.BindSelf<SceneNavigator>();
        container.Bind<TargetBehaviour>().AsSingle<RespawnTooltipPresenter>();
        container.BindSelf<SessionReadinessTracker>();
        container.BindSelf<SessionStateService>();
        container.BindSelf<SessionEventService>();
        container.BindSelf<MatchTickService>();
        container.BindSelf<SurrenderVotePresenter>();
        container.BindSelf<CubeStore>();
        container.BindSelf<MatchPlayerRegistry>();
        container.BindSelf<MatchTeamRegistry>();
        container.Bind<CoordinatorBase>().AsSingle<LobbyEntryCoordinator>();
        container.BindSelf<CharacterInputComponent2>();
        container.BindSelf<InputStateService>();
        container.BindSelf<FloatBroadcaster>();
        container.BindSelf<PingEvent>();
        container.BindSelf<PingRelay>();
        container.BindSelf<SpawnEventSource>();
        container.Bind<IHandleOverclockLevelView>().AsSingle<OverclockLevelPresenter>();
        container.Bind<ChatPresenterBase>().AsSingle<TeamChatChannel>();
        // The same flag gates building TwoTeamsEventCollector in SetupTickablesForContext
        // and PlayerProfileBinder in BuildClassesForContext, so these three checks have to stay in
        // step.
        if (_showBattleLeftObserver)
        {
            container.Bind<FrameworkScheduler>().AsSingle<PlatoonRequestSettings>();
            container.BindSelf<PlayerProfileBinder>();
            container.BindSelf<TwoTeamsEventCollector>();
        }
        container.BindSelf<TeamBonusTracker>();
        container.BindSelf<BaseBonusTracker>();
        container.BindSelf<MatchBonusTracker>();
        container.BindSelf<TeamStatsService>();
        container.BindSelf<MatchStatsService>();
        container.BindSelf<RemoteInputDispatcher>();
        container.BindSelf<PingMonitor>();
        container.BindSelf<MatchRewardService>();
        container.BindSelf<MatchScoreService>();
        container.BindSelf<MatchProgressTracker>();
        container.BindSelf<MatchChatService>();
        container.BindSelf<AimPointTicker>();
        container.Bind<ILabelAnimator>().AsSingle<PlayerLabelUpdater>();
        // GuiInputController is bound to an instance created here rather than one the container makes.
        container.Bind<GuiInputController>().AsSingle<GuiInputController>(new GuiInputController());
        container.BindSelf<ICommandRouter>();
        container.BindSelf<RespawnHealEffects>();
        container.BindSelf<ItemService>();
        container.Bind<IModeSwitchComponent>().AsSingle<ModeSwitchComponent>();
        container.Bind<ICharacterInputEmitter>().AsSingle<CharacterInputHandler>();
    }

    public override void SetupNetworkContainerForContext()
    {
        // Network events go through NetworkEventDispatcher here, where the single-player mode
        // binds LocalNetworkEventSender.
        container.Bind<NetworkEventSender>().AsSingle<NetworkEventDispatcher>();
        container.Bind<IServerTimeClient>().AsSingle<UnityServerTimeClient>();
        container.Bind<AvatarInjectorService>().AsSingle<LobbyPlayerListPresenter>();
        container.BindSelf<BuildModeService>();
        container.Inject<AvatarLoader>(new AvatarLoader());
    }
    
    public override void SetupTickablesForContext()
    {
        // Each tracker is built from the container and handed to _tickEngine so it receives ticks
        // from the shared loop.
        _tickEngine.Add(container.Build<BattleStatusSource>());
        _tickEngine.Add(container.Build<BaseBonusTracker>());
        _tickEngine.Add(container.Build<TeamBonusTracker>());
        _tickEngine.Add(container.Build<MatchBonusTracker>());
        _tickEngine.Add(container.Build<PingMonitor>());
        _tickEngine.Add(container.Build<AimPointTicker>());
        _tickEngine.Add(container.Build<MatchTickService>());
        if (_showBattleLeftObserver)
        {
            // The controller gets a BattleLeftEventObserver wrapping the same _battleLeftObserver
            // the pause menu was constructed with, before it is added to _tickEngine.
            var _battleLeftObserverController = container.Build<TwoTeamsEventCollector>();
            _battleLeftObserverController.SetBattleLeftObserver(new BattleLeftEventObserver(_battleLeftObserver));
            _tickEngine.Add(_battleLeftObserverController);
        }
    }

    public override void SetUpEntitySystemForContext()
    {}

    public override void SetUpEntitySystemForContextLegacy()
    {
        var _messageDispatcherEngine = container.Inject<MessageDispatcherEngine>(new MessageDispatcherEngine());
        enginesRoot.AddEngine(_messageDispatcherEngine);

        _avatarRegistrar = container.Build<AvatarRegistrarService>();
        enginesRoot.AddComponent(_avatarRegistrar);

        // The pause menu and the avatar registrar are registered together as GUI screens in one
        // array.
        guiNavigator.RegisterScreens(new GuiScreenBase[] { container.Build<IPauseMenuController>() as GuiScreenBase, _avatarRegistrar });

        // Same ping and minimap engine sequence as the single-player mode: MapPingEngine and
        // PingInputEngine go to enginesRoot only, and the rest are also ticked.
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
        // SurrenderVotePresenter is both a component of enginesRoot and a tickable.
        var surrenderVotePresenter = container.Build<SurrenderVotePresenter>();
        enginesRoot.AddComponent(surrenderVotePresenter);
        _tickEngine.Add(surrenderVotePresenter);
        container.Inject<PlayerAvailabilityWatcher>(new PlayerAvailabilityWatcher());
        var characterInputComponent = container.Build<CharacterInputComponent2>();
        enginesRoot.AddComponent(characterInputComponent);
        var pingHoldInput = container.Build<PingHoldInput>();
        enginesRoot.AddComponent(pingHoldInput);
        var modeSwitchComponent = container.Build<IModeSwitchComponent>();
        enginesRoot.AddComponent(modeSwitchComponent);
        var characterInputEmitter = container.Build<ICharacterInputEmitter>();
        enginesRoot.AddComponent(characterInputEmitter);
        var mapModeController = container.Build<MapModeController>();
        enginesRoot.AddComponent(mapModeController);
        enginesRoot.AddComponent(container.Build<CharacterInputComponent>());
        var spottedEnemyTracker = container.Build<SpottedEnemyTracker>();
        enginesRoot.AddComponent(spottedEnemyTracker);

        // One listener instance is registered for both framework initialization and destruction,
        // so it is notified at both points.
        _lifecycleListener = container.Inject<TeamBaseAudioHandler>(new TeamBaseAudioHandler());
        _contextNotifier.AddFrameworkInitializationListener(_lifecycleListener);
        _contextNotifier.AddFrameworkDestructionListener(_lifecycleListener);
    }

    public override void BuildGameObjects()
    {
        //building custom context setup (only for match context)
        _gameObjectFactory.Build(StringResolver.ResolveString(1518540131));
        // This second object is the one the single-player mode also builds; both are built before
        // base.BuildGameObjects.
        _gameObjectFactory.Build(StringResolver.ResolveString(1518540205));
        base.BuildGameObjects();
    }

    public override void BuildClassesForContext()
    {
        container.Build<MatchPlayerRegistry>();
        container.Build<MatchTeamRegistry>();
        if (_showBattleLeftObserver)
            container.Build<PlayerProfileBinder>();
        container.Build<BuildModeService>();
        container.Build<MatchStatsService>();
        container.Build<MatchRewardService>();
        container.Build<MatchScoreService>();
        container.Build<MatchProgressTracker>();
        // Once the bound MatchEntryCoordinator is ready, NetworkStartup runs with this simulation,
        // the container, a MonoBehaviour factory built from the container and the value passed to
        // the callback.
        container.Build<CoordinatorBase>().SetLocalPlayerReadyListener
        (effectsPool =>
        {
            new NetworkStartup(this, container, container.Build<Svelto.Factories.IMonoBehaviourFactory>(), effectsPool).Start();
        });
        container.Build<MatchChatService>();
    }
}
