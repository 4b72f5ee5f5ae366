/*
 * Builds and wires the whole simulation context during construction. The constructor tears down
 * singletons, creates a dependency-injection container and registers shared services and
 * observables in it. It then adds tickable objects to a frame ticker and fills two entity-system
 * roots with engines. Subclasses supply the context-specific parts through abstract hooks, each
 * called after the shared work of its step. Observables created here are handed to several
 * engines, so one engine's events reach the others. After construction the Unity context takes
 * over: each MonoBehaviour under it is injected, and IComponents are also registered with the
 * legacy engines root, while initialization and destruction are relayed to listeners through the
 * shared notifier.
 */
using Simulation;
using Simulation.Hardware.Movement.Thruster;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Abstract composition root. It receives the Unity context lifecycle through ICompositionRoot and
/// hierarchy changes through IUnityContextHierarchyChangedListener, and it serves as the
/// IEntitySystemContext that the container hands to anything asking for one.
/// </summary>
public abstract class MainSimulation :
    ICompositionRoot,
    IUnityContextHierarchyChangedListener,
    IEntitySystemContext
{
    /// <summary>
    /// Created by the field initializer, so it already exists when the constructor body runs and
    /// SetupPrimaryContainer passes it to the container. Objects registered on it as initialization
    /// or destruction listeners are notified from OnContextInitialized and OnContextDestroyed.
    /// </summary>
    protected IContextNotifer _contextNotifier = new ContextNotifier();

    /// <summary>
    /// Assigned in SetupPrimaryContainer before BindCommonDependencies binds this exact instance.
    /// It is used again by ErrorWindow.Init and BuildGameObjects.
    /// </summary>
    protected IGameObjectFactory        _gameObjectFactory;
    /// <summary>
    /// The frame ticker that receives every tickable added in this class. It is also the
    /// constructor argument of the node engines root.
    /// </summary>
    protected ITicker                   _tickEngine;
    /// <summary>
    /// The Svelto.ES engines root that receives the weapon, projectile, movement and effects
    /// engines in SetUpEntitySystem. It is the same object bound as IEnginesRoot and
    /// IEntityFactory, and it is distinct from the legacy enginesRoot property.
    /// </summary>
    protected Svelto.ES.IEnginesRoot    _nodeEnginesRoot;

    /// <summary>
    /// Resolved from the container in BuildClasses, where the chat screen is registered on it; it
    /// is null before that.
    /// </summary>
    internal IGuiNavigator guiNavigator;

    /// <summary>
    /// The observables below are created in BindCommonDependencies and wrapped or passed to engines
    /// in SetUpEntitySystem, so that method has to run after the bindings.
    /// </summary>
    ChatModerator               _chatModerator;
    AudioEventPlayer2  _frameworkLifecycleListener;
    HitInfoObservable           _hitInfoObservable;
    ObserverContext             _observerContext;
    CubePlacedObservable        _cubePlacedObservable;
    ModuleSelectedObservable    _moduleSelectedObservable;
    ViewStateObservable         _viewStateObservable;

    /// <summary>
    /// Order matters here. Singletons are torn down and collected first. The container and its
    /// bindings must exist before SetupTickables and BuildClasses build from it. BuildClasses must
    /// create enginesRoot before SetUpEntitySystem adds a component to it, and PreserveInstances
    /// runs last. Because the abstract hooks are called from this base constructor, subclass
    /// overrides run before the subclass constructor body and cannot rely on state that body sets.
    /// </summary>
    protected MainSimulation()
    {
        ResetSingletons();

        // Forces a full collection and waits for pending finalizers, so objects released by the
        // teardown are finalized before the new context starts creating its own.
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();

        InitBase();
        Init();

        SetupPrimaryContainer();
        SetupTickables();
        BuildClasses();
        SetUpEntitySystem();
        PreserveInstances();
    }

    /// <summary>
    /// Created in SetupPrimaryContainer, which runs after Init. Any access from Init or InitBase
    /// finds it null.
    /// </summary>
    public IContainer container { get; private set; }
    /// <summary>
    /// The legacy engines root, created in BuildClasses. It holds the input, GUI and render
    /// engines, and it receives every IComponent from the Unity hierarchy through
    /// IEntitySystemContext.
    /// </summary>
    protected IEnginesRoot enginesRoot { get; private set; }

    /// <summary>
    /// Hook call order: Init, SetUpContainerForContext, SetupNetworkContainerForContext,
    /// SetupTickablesForContext, SetUpEntitySystemForContextLegacy from inside BuildClasses,
    /// SetUpEntitySystemForContext, and finally BuildClassesForContext from PreserveInstances. Each
    /// hook sees everything the shared steps before it have set up.
    /// </summary>
    public abstract void SetUpContainerForContext();
    public abstract void SetupNetworkContainerForContext();
    public abstract void SetupTickablesForContext();
    public abstract void SetUpEntitySystemForContextLegacy();
    public abstract void SetUpEntitySystemForContext();
    public abstract void BuildClassesForContext();
    protected abstract void Init();

    /// <summary>
    /// Called from OnContextInitialized once initialization listeners have been notified. It builds
    /// one game object through the factory from the resolved name, and an override that does not
    /// call the base skips this build.
    /// </summary>
    public virtual void BuildGameObjects()
    {
        _gameObjectFactory.Build(StringResolver.ResolveString(1518540257));
    }

    /// <summary>
    /// Passing true includes inactive objects, so disabled MonoBehaviours under the context are
    /// injected as well. Each one goes through OnMonobehaviourAdded, the same path used for
    /// behaviours added later.
    /// </summary>
    void ICompositionRoot.OnContextCreated(UnityContext contextHolder)
    {
        var transformComponent = contextHolder.transform;
        var componentsInChildren = transformComponent.GetComponentsInChildren<MonoBehaviour>(true);
        foreach (var component in componentsInChildren)
        {
            // Unity's overloaded equality makes destroyed objects compare equal to null, so these
            // entries are skipped rather than injected.
            if (component == null)
                continue;

            (this as IUnityContextHierarchyChangedListener).OnMonobehaviourAdded(component);
        }
    }

    /// <summary>
    /// The error window receives the factory first. Initialization listeners, such as
    /// WeaponSetupEngine and AudioEventPlayer2, are notified next, and only then are the context's
    /// game objects built.
    /// </summary>
    void ICompositionRoot.OnContextInitialized()
    {
        ErrorWindow.Init(_gameObjectFactory);

        _contextNotifier.NotifyFrameworkInitialized();

        BuildGameObjects();

        Cursor.lockState = CursorLockMode.None;
        Cursor.lockState = CursorLockMode.Locked;
    }

    /// <summary>
    /// Destruction listeners registered during construction are notified before the error window's
    /// messages are cleared.
    /// </summary>
    void ICompositionRoot.OnContextDestroyed()
    {
        _contextNotifier.NotifyFrameworkDeinitialized();

        ErrorWindow.ClearAllMessages();
    }

    /// <summary>
    /// Injection happens before registration, so engines that receive the component from the legacy
    /// root already find its dependencies filled.
    /// </summary>
    void IEntitySystemContext.AddComponent(IComponent component)
    {
        this.container.Inject(component);
        this.enginesRoot.AddComponent(component);
    }

    /// <summary>
    /// Only the legacy root is told about the removal. Nothing injected earlier is undone, and the
    /// node engines root is not involved.
    /// </summary>
    void IEntitySystemContext.RemoveComponent(IComponent component)
    {
        this.enginesRoot.RemoveComponent(component);
    }

    /// <summary>
    /// An IComponent goes through AddComponent, which both injects and registers it. Any other
    /// MonoBehaviour is only injected.
    /// </summary>
    void IUnityContextHierarchyChangedListener.OnMonobehaviourAdded(MonoBehaviour component)
    {
        if (component is IComponent)
        {
            (this as IEntitySystemContext).AddComponent(component as IComponent);
        }
        else
        {
            this.container.Inject(component);
        }
    }

    /// <summary>
    /// A behaviour that is not an IComponent needs no removal step, because it was only injected
    /// and never registered.
    /// </summary>
    void IUnityContextHierarchyChangedListener.OnMonobehaviourRemoved(MonoBehaviour component)
    {
        if (component is IComponent)
        {
            (this as IEntitySystemContext).RemoveComponent(component as IComponent);
        }
    }

    protected void InitBase()
    {
    }

    /// <summary>
    /// The factory and ticker are created before BindCommonDependencies because it binds these
    /// exact instances, and the fields would still be null otherwise. Subclass bindings follow the
    /// shared ones, and the shared network bindings sit between the two subclass hooks.
    /// </summary>
    void SetupPrimaryContainer()
    {
        container = new ContextContainer(_contextNotifier);
        _gameObjectFactory = new Svelto.Context.Legacy.GameObjectFactory(this);
        _tickEngine = new FrameTicker();
        BindCommonDependencies();
        SetUpContainerForContext();
        SetupNetworkContainer();
        SetupNetworkContainerForContext();
    }

    /// <summary>
    /// Three kinds of binding appear here: AsSingle(instance) binds an object built on the spot,
    /// AsSingle&lt;T&gt;() binds an interface or base type to an implementation, and
    /// BindSelf&lt;T&gt;() binds a type to itself. A few bindings call container.Build to obtain
    /// constructor arguments, so the type being built must already be bound at that point in the
    /// list.
    /// </summary>
    void BindCommonDependencies()
    {
        container.Bind<IMonoBehaviourFactory>().AsSingle(new Svelto.Context.Legacy.MonoBehaviourFactory(this));
        container.Bind<IGameObjectFactory>().AsSingle(_gameObjectFactory);
        container.Bind<IEntitySystemContext>().AsSingle(this);
        container.Bind<Svelto.DataStructures.WeakReference<IEntitySystemContext>>().AsSingle(new Svelto.DataStructures.WeakReference<IEntitySystemContext>(this));
        container.Bind<ITicker>().AsSingle(_tickEngine);
        container.Bind<ICubeList>().AsSingle<CubeList>();
        container.Bind<BadgeEventSource>().AsSingle<GameSettings>();
        container.Bind<ICubeFactory>().AsSingle<CubeFactory>();
        container.Bind<ICursorMode>().AsSingle<CursorModeController>();
        container.Bind<CommandBuilder>().AsSingle<CommandFactory>();
        container.Bind<IDispatchWorldSwitching>().AsSingle<GameModeProvider>();
        container.Bind<IPlayerLevel>().AsSingle<PlayerLevelProvider>();
        container.Bind<IPlayerLevelData>().AsSingle<PlayerLevelData>();
        container.Bind<ITeleportCooldownController>().AsSingle<TeleportCooldownController>();
        container.Bind<IMachineTeleportAudio>().AsSingle<MachineTeleportAudioFabric>();
        container.Bind<GameSystemBase>().AsSingle<TimeScaleController2>();
        container.Bind<ITotalRPEarned>().AsSingle<TotalRpEarned>();
        container.Bind<IPlayerLevelAdvancementController>().AsSingle<PlayerLevelAdvancement>();
        container.Bind<IShop>().AsSingle<Shop2>();
        container.Bind<IAnalytics>().AsSingle<Analytics>();
        container.Bind<IRewardSource>().AsSingle<RewardSource>();
        container.Bind<EventDispatcherFactoryBase>().AsSingle<Economy>();
        container.Bind<DataServiceFactory>().AsSingle<InputMapper>();
        container.Bind<IRobotCommander>().AsSingle<BehaviourFactory>();
        container.Bind<IVolumeControl>().AsSingle<VolumeControl>();
        container.Bind<IFabricVolumeSettings>().AsSingle<FabricVolumeSettings>();
        container.Bind<MapModeController>().AsSingle<MapModeComponent>();
        container.Bind<PingHoldInput>().AsSingle<HighlightState>();
        container.Bind<IBattleStatsMode>().AsSingle<BattleStatsModeComponent>();
        container.Bind<IMatchInfoProvider>().AsSingle<MatchInfoProvider>();
        container.Bind<ILeaderboard>().AsSingle<ProviderFactory>();
        container.Bind<IQuestLog>().AsSingle<GameServiceRequestFactory>();
        container.Bind<IBootstrapper>().AsSingle<ComponentRegistrations>();

        // These three are kept in fields because SetUpEntitySystem wraps them again:
        // HitInfoSubject around the hit observable, FiringObserver around the observer context,
        // and IntSceneObserver around the cube-placed observable.
        _hitInfoObservable = new HitInfoObservable();
        container.Bind<HitInfoObservable>().AsSingle(_hitInfoObservable);
        _observerContext = new ObserverContext();
        container.Bind<ObserverContext>().AsSingle(_observerContext);
        _cubePlacedObservable = new CubePlacedObservable();
        container.Bind<CubePlacedObservable>().AsSingle(_cubePlacedObservable);

        // One EnginesRoot, driven by the ticker, is bound both as IEnginesRoot and as
        // IEntityFactory, and it is kept in _nodeEnginesRoot for SetUpEntitySystem.
        var entitySystemRoot = new Svelto.ES.EnginesRoot(_tickEngine);
        container.Bind<Svelto.ES.IEnginesRoot>().AsSingle(entitySystemRoot);
        container.Bind<Svelto.ES.IEntityFactory>().AsSingle(entitySystemRoot);
        _nodeEnginesRoot = entitySystemRoot;

        container.BindSelf<BuildSettings>();
        container.BindSelf<MachineEvents>();
        container.BindSelf<TimeScaleController>();
        container.BindSelf<MachineMap>();
        container.BindSelf<CubeList>();
        container.BindSelf<ShaderRegistry>();
        container.BindSelf<ServiceLocator>();
        // Builds ServiceLocator at this point, resolves IMachineExtraInputComponent from it and
        // binds the result as IGroundState. The result is cast to IGroundState, so it must
        // implement that interface.
        container.Bind<IGroundState>().AsSingle((IGroundState)container.Build<ServiceLocator>().Resolve(typeof(IMachineExtraInputComponent)));
        container.BindSelf<HintController>();
        container.BindSelf<MachineSpawner>();
        container.BindSelf<PowerGridResolver>();
        container.BindSelf<CommandContext>();
        container.BindSelf<HitAccumulator>();
        container.BindSelf<CubeDamageEvents>();
        container.BindSelf<ContactRegistry>();
        container.BindSelf<CubeEventSource>();
        container.BindSelf<UpdateScheduler>();
        container.BindSelf<CubeTypeCounter>();
        container.BindSelf<TargetHandlerRegistry>();
        container.BindSelf<PlatoonPanelRefs>();
        container.BindSelf<DestroyCubesBonusSender>();
        container.BindSelf<BattleEventHandler>();
        container.BindSelf<TowerNetworkService>();
        container.BindSelf<EnemyWaveSystem>();
        container.BindSelf<CharacterInputComponent>();
        container.BindSelf<IMachineBuilder>();
        container.BindSelf<GameModeProvider>();
        container.BindSelf<CursorController>();
        container.Bind<IGuiNavigator>().AsSingle<GuiScreenManager>();
        container.Bind<GuiControllerBase>().AsSingle<GuiNavigator>();
        container.BindSelf<CrosshairView>();
        container.BindSelf<ConsoleCommands>();
        container.BindSelf<KillBonusHandler>();
        container.BindSelf<PlayerEffectSpawner>();
        container.BindSelf<StateReplicator>();
        container.BindSelf<PresenterTicker>();
        container.BindSelf<GameObjectPool>();
        container.BindSelf<VisibleOnScreenManager>();
        container.BindSelf<CursorLockService>();
        container.BindSelf<AudioSettings>();
        container.BindSelf<AudioSettings2>();
        container.BindSelf<VoiceSystem>();
        container.BindSelf<CubePrefabResolver>();
        container.BindSelf<ParticleBank>();
        container.BindSelf<CubeEventsRegistry>();
        container.BindSelf<EffectPool>();
        container.BindSelf<RadarEventHub>();
        container.BindSelf<AudioSourcePool>();
        container.BindSelf<ViewUpdater>();
        container.BindSelf<PlayerHealthBarObserver>();
        container.BindSelf<CeilingInfo>();
        container.BindSelf<EmoticonComponent>();
        container.BindSelf<CloakEffects>();
        container.BindSelf<MovementLock>();
        container.Bind<IMovementState>().AsSingle<MovementLock>();
        container.BindSelf<CubeHealthTracker>();
        container.BindSelf<MachineSpawner3>();
        container.BindSelf<MachineDestroyedHandler>();
        container.BindSelf<SyncTicker>();
        container.BindSelf<RespawnTimer>();
        container.BindSelf<BattleStatsTracker>();
        container.BindSelf<FloatPairNotifier>();
        container.BindSelf<HitDispatcher>();
        container.BindSelf<HitEffectSpawner>();
        container.BindSelf<HealthService>();
        container.BindSelf<SpottedEnemyTracker>();
        container.BindSelf<LockOnNotifierEngine>();
        container.BindSelf<LockOnTargetRegistry>();
        container.BindSelf<FrameworkEvents>();
        container.BindSelf<GroundHeight>();
        container.BindSelf<PlayerInfoRegistry>();
        container.BindSelf<ItemRegistry>();
        container.BindSelf<BattleStartHandler>();
        container.BindSelf<ShotCounter>();
        container.BindSelf<ClockCalculator>();
        container.BindSelf<CubeCpuTracker>();
        container.BindSelf<HealthEvents>();
        container.BindSelf<BoolChangeNotifier>();
        container.BindSelf<DeathEvents>();
        container.BindSelf<TargetPlayerHandler>();
        container.BindSelf<FabricEventQueue>();
        container.BindSelf<DamageTextureCoordinator>();
        container.BindSelf<TransformPairEvent>();
        container.BindSelf<QuitListenerManager>();
        container.BindSelf<SceneEvents>();
        container.BindSelf<BoolSignal>();
        container.BindSelf<PowerEvents>();
        container.BindSelf<OverclockerSource>();
        container.BindSelf<MechPhysicsEngine>();
        container.BindSelf<MachineSpawnEffect>();
        container.BindSelf<GameStateService>();
        container.BindSelf<WorldSwitchTracker>();
        container.BindSelf<ReplayRecorder>();
        container.BindSelf<LockedOnEffectPresenter>();
        container.BindSelf<CameraAngleTracker>();

        // The view-state observable is shared. RenderComponent receives it here, and
        // FireModeEngine receives a ViewStateObserver over it in SetUpEntitySystem.
        _viewStateObservable = new ViewStateObservable();
        container.Bind<RenderComponent>().AsSingle(new RenderComponent(_viewStateObservable));

        // ModuleSelectionEngine receives this observable directly in SetUpEntitySystem, while
        // ModuleCooldownEngine here and WeaponCooldownEngine there each get their own
        // ModuleSelectedObserver over it.
        _moduleSelectedObservable = new ModuleSelectedObservable();
        container.Bind<ModuleSelectedObservable>().AsSingle(_moduleSelectedObservable);
        container.Bind<ModuleCooldownEngine>().AsSingle(new ModuleCooldownEngine(new ModuleSelectedObserver(_moduleSelectedObservable)));

        container.BindSelf<TeleportEngine>();
        container.BindSelf<TeleportEffectsEngine>();
        container.BindSelf<TeleportEvents>();
        container.BindSelf<ShieldEntityPool>();
        container.BindSelf<CooldownEventHub>();
        container.BindSelf<CubeRotatedObservable>();
        // Builds CubeRotatedObservable right away to obtain the constructor argument, so its
        // BindSelf has to come first. The IntObserver binding two lines down does the same with
        // IntObservable.
        container.Bind<TargetDestroyedObservable>().AsSingle(new TargetDestroyedObservable(container.Build<CubeRotatedObservable>()));
        container.BindSelf<IntObservable>();
        container.Bind<IntObserver>().AsSingle(new IntObserver(container.Build<IntObservable>()));
        container.BindSelf<SpectatorController>();
        container.BindSelf<TeamHighlightColorizer>();
        container.BindSelf<GameTimer>();
        container.BindSelf<KillFeedController>();
        container.BindSelf<LaserProjectileObjectPool>();
        container.BindSelf<PlasmaProjectileObjectPool>();
        container.BindSelf<NanoProjectileObjectPool>();
        container.BindSelf<AeroflakProjectileObjectPool>();
        container.BindSelf<RocketLauncherProjectileObjectPool>();
        container.BindSelf<IonDistorterProjectileObjectPool>();
        container.BindSelf<DamageIndicatorArrowPool>();
        container.BindSelf<IProjectileSpawner>();
        container.BindSelf<ShieldSpawner>();
        container.BindSelf<ItemEntityBuilder>();
        container.BindSelf<AimAssist>();
        container.BindSelf<PlayerSettingsStore>();
        container.BindSelf<FriendSlots>();
        container.BindSelf<TelemetrySender>();
        container.BindSelf<ChatService>();
        container.BindSelf<NpcDirector>();
        container.BindSelf<RecoilController>();
        container.BindSelf<ChatScreenPresenter>();
        container.BindSelf<PlayerSettingsStore>();
        container.BindSelf<ResourcePool>();
        container.BindSelf<ItemEventHub>();
        container.BindSelf<PowerAccounting>();
        container.BindSelf<ItemDescriptorSpriteUtility>();
        container.BindSelf<InputFocusHandler>();
        container.BindSelf<NetworkStopNanoBeamObservable>();
        container.BindSelf<LockOnStateObservable>();
        container.BindSelf<PlayerRosterService>();
        container.BindSelf<ElapsedTimer>();
        container.BindSelf<AvatarSelectionPresenter>();
        container.BindSelf<MachineColorizer>();
    }

    void SetupNetworkContainer()
    {
        container.BindSelf<AliveChecker>();
        container.BindSelf<NetworkEvents.NetworkEventDiagnosticTool>();
        container.BindSelf<IMatchState>();
        container.BindSelf<ITargetRegistry>();
        container.BindSelf<ParentChildIndex>();
        container.BindSelf<PlacementRules>();
        container.BindSelf<GameObjectMap>();
        container.BindSelf<TargetRigidbodyRegistry>();
        container.BindSelf<ColliderLookup>();
        container.BindSelf<WeaponRaycastContainer>();
        container.BindSelf<MachineRegistry>();
        container.BindSelf<ClientRegistry>();
        container.BindSelf<MachineUpdaterRegistry>();
        container.BindSelf<PlayerIdRegistry>();
        container.BindSelf<BattleStatusSource>();
        container.BindSelf<ObjectIndexRegistry>();
        container.BindSelf<MachineSyncHandler>();
    }

    /// <summary>
    /// Each object is built from the container and added to the ticker, which needs both the
    /// container and the ticker from SetupPrimaryContainer. The subclass adds its own tickables
    /// last.
    /// </summary>
    void SetupTickables()
    {
        // The navigator is not added to the ticker itself; a GuiNavigatorTicker wrapping it is
        // added instead.
        _tickEngine.Add(new GuiNavigatorTicker(container.Build<IGuiNavigator>()));

        _tickEngine.Add(container.Build<HintController>());

        _tickEngine.Add(container.Build<PresenterTicker>());

        _tickEngine.Add(container.Build<DestroyCubesBonusSender>());

        _tickEngine.Add(container.Build<EnemyWaveSystem>());

        _tickEngine.Add(container.Build<SyncTicker>());

        _tickEngine.Add(container.Build<RespawnTimer>());

        _tickEngine.Add(container.Build<CeilingInfo>());

        _tickEngine.Add(container.Build<TowerNetworkService>());

        _tickEngine.Add(container.Build<UpdateScheduler>());

        _tickEngine.Add(container.Build<ViewUpdater>());

        _tickEngine.Add(container.Build<CameraAngleTracker>());

        _tickEngine.Add(container.Build<GameTimer>());

        var cloakEffects = container.Build<CloakEffects>();
        _tickEngine.Add(cloakEffects);

        var movementLock = container.Build<MovementLock>();
        _tickEngine.Add(movementLock);

        var spottedEnemyTracker = container.Build<SpottedEnemyTracker>();
        _tickEngine.Add(spottedEnemyTracker);

        var lockedOnEffectPresenter = container.Build<LockedOnEffectPresenter>();
        _tickEngine.Add(lockedOnEffectPresenter);

        _tickEngine.Add(container.Build<FabricEventQueue>());

        SetupTickablesForContext();
    }

    /// <summary>
    /// Most engines are created with new and then passed to container.Inject. Their constructors
    /// take the local observables below, many of which are created here rather than bound, and
    /// injection fills in their remaining dependencies. Every engine goes into the node engines
    /// root. Those needing per-frame updates are also added to the ticker, and those needing
    /// teardown are registered as destruction listeners.
    /// </summary>
    void SetUpEntitySystem()
    {
        // The observables here link producers to consumers across engines. weaponFiredObservable
        // goes to every shooting engine and to TeslaRamEngine, while PowerBarEngine,
        // TargetLockEngine and PlayerWeaponEngine get weaponFiredObserver over it.
        // firePressedObservable reaches FirePressedEngine, FireModeEngine and, wrapped,
        // WeaponFireEngine. weaponReadyObservable reaches WeaponFireEngine directly, and
        // WeaponFiringEngine and WeaponReadyEngine through observers.
        var networkStopNanoBeamObservable = container.Build<NetworkStopNanoBeamObservable>();
        var lockOnStateObservable         = container.Build<LockOnStateObservable>();
        // itemUnequippedNotifier and itemObserverContext each go both to HardwareHealthEngine and
        // into the ItemUnequippedObservable or ItemObserver built over them. Those two are then
        // shared by ModuleSelectionEngine, TargetLockEngine, CloakPowerEngine and
        // WeaponReadyEngine.
        var itemUnequippedNotifier        = new ItemUnequippedNotifier();
        var itemObserverContext           = new ObserverContext2();
        // refillObservable feeds RefillBoosterEngine and, through refillObserver, PowerBarEngine.
        // fireCounterObservable is read by WeaponFireEngine through a CounterObserver and handed
        // to TeslaRamEngine directly, and weaponNoFireObservable links WeaponFireEngine to
        // WeaponShootingEngine.
        var refillObservable              = new FloatObservable();
        var refillObserver                = new FloatObserver(refillObservable);
        var firingObserver                = new FiringObserver(_observerContext);
        var cubePlacedObserver            = new IntSceneObserver(_cubePlacedObservable);
        var firePressedObservable         = new FirePressedObservable();
        var fireCounterObservable         = new IntObservable2();
        var weaponReadyObservable         = new WeaponReadyObservable();
        var weaponMisfiredAllObservable   = new WeaponMisfiredAllObservable();
        var itemUnequippedObservable      = new ItemUnequippedObservable(itemUnequippedNotifier);
        var itemObserver                  = new ItemObserver(itemObserverContext);
        var cubeRotatedObservable         = container.Build<CubeRotatedObservable>();
        // A new TargetDestroyedObservable, separate from the one bound in the container, shared by
        // TargetScoreEngine, TargetLockEngine and PlayerWeaponEngine.
        var targetDestroyedObservable     = new TargetDestroyedObservable(cubeRotatedObservable);
        var intObservable                 = container.Build<IntObservable>();
        var intObserver                   = new IntObserver(intObservable);
        var weaponFiredObservable         = new WeaponFiredObservable();
        var weaponFiredObserver           = new WeaponFiredObserver(weaponFiredObservable);
        // Each effects engine that takes hit info shares this one subject built over the
        // container's hit observable.
        var hitInfoSubject                = new HitInfoSubject(_hitInfoObservable);
        var weaponNoFireObservable        = new WeaponNoFireObservable();

        var moduleSelectionEngine = container.Inject(new ModuleSelectionEngine(itemUnequippedObservable, itemObserver, _moduleSelectedObservable));
        _contextNotifier.AddFrameworkDestructionListener(moduleSelectionEngine);
        _nodeEnginesRoot.AddEngine(moduleSelectionEngine);
        // The selection engine is also registered as a component of the legacy root, which
        // BuildClasses has already created. If SetUpEntitySystem ran before BuildClasses, this
        // call would hit a null enginesRoot.
        enginesRoot.AddComponent(moduleSelectionEngine);

        var weaponSwitchEngine = container.Inject(new WeaponSwitchEngine());
        _nodeEnginesRoot.AddEngine(weaponSwitchEngine);

        // Built from the container, so this is the instance bound in BindCommonDependencies
        // together with its ModuleSelectedObserver.
        var moduleCooldownEngine = container.Build<ModuleCooldownEngine>();
        _nodeEnginesRoot.AddEngine(moduleCooldownEngine);
        _tickEngine.Add(moduleCooldownEngine);
        _contextNotifier.AddFrameworkDestructionListener(moduleCooldownEngine);

        var teleportEngine = container.Build<TeleportEngine>();
        _nodeEnginesRoot.AddEngine(teleportEngine);
        _contextNotifier.AddFrameworkDestructionListener(teleportEngine);

        var hardwareHealthEngine = container.Inject(new HardwareHealthEngine(itemUnequippedNotifier, itemObserverContext));
        _nodeEnginesRoot.AddEngine(hardwareHealthEngine);

        var refillBoosterEngine = container.Inject(new RefillBoosterEngine(refillObservable));
        _nodeEnginesRoot.AddEngine(refillBoosterEngine);
        _tickEngine.Add(refillBoosterEngine);

        var powerBarEngine = container.Inject(new PowerBarEngine(weaponFiredObserver, refillObserver));
        _nodeEnginesRoot.AddEngine(powerBarEngine);
        _tickEngine.Add(powerBarEngine);
        _contextNotifier.AddFrameworkDestructionListener(powerBarEngine);

        var fireModeEngine = container.Inject(new FireModeEngine(firePressedObservable, new ViewStateObserver(_viewStateObservable)));
        _nodeEnginesRoot.AddEngine(fireModeEngine);
        _tickEngine.Add(fireModeEngine);

        var weaponOverclockEngine = container.Inject(new WeaponOverclockEngine());
        _nodeEnginesRoot.AddEngine(weaponOverclockEngine);

        var weaponStatsEngine2 = container.Inject(new WeaponStatsEngine2());
        _nodeEnginesRoot.AddEngine(weaponStatsEngine2);

        var weaponFiringEngine = container.Inject(new WeaponFiringEngine(new WeaponReadyObserver(weaponReadyObservable), firingObserver));
        _nodeEnginesRoot.AddEngine(weaponFiringEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponFiringEngine);

        var weaponFireEngine4 = container.Inject(new WeaponFireEngine4(weaponMisfiredAllObservable));
        _nodeEnginesRoot.AddEngine(weaponFireEngine4);
        _tickEngine.Add(weaponFireEngine4);

        var weaponReloadEngine = container.Inject(new WeaponReloadEngine());
        _nodeEnginesRoot.AddEngine(weaponReloadEngine);

        var weaponCameraEngine = container.Inject(new WeaponCameraEngine());
        _nodeEnginesRoot.AddEngine(weaponCameraEngine);
        _tickEngine.Add(weaponCameraEngine);

        var weaponAimEngine = container.Inject(new WeaponAimEngine());
        _nodeEnginesRoot.AddEngine(weaponAimEngine);
        _tickEngine.Add(weaponAimEngine);

        var firePressedEngine = container.Inject(new FirePressedEngine(firePressedObservable));
        _nodeEnginesRoot.AddEngine(firePressedEngine);
        _contextNotifier.AddFrameworkDestructionListener(firePressedEngine);

        var weaponFireEngine = container.Inject(new WeaponFireEngine(weaponReadyObservable, weaponNoFireObservable,
            new FirePressedObserver(firePressedObservable), new CounterObserver(fireCounterObservable)));
        _nodeEnginesRoot.AddEngine(weaponFireEngine);
        _tickEngine.Add(weaponFireEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponFireEngine);

        var weaponAccuracyEngine = container.Inject(new WeaponAccuracyEngine());
        _nodeEnginesRoot.AddEngine(weaponAccuracyEngine);
        _tickEngine.Add(weaponAccuracyEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponAccuracyEngine);

        var weaponShootingEngine = container.Inject(new WeaponShootingEngine(new WeaponNoFireObserver(weaponNoFireObservable), firingObserver));
        _nodeEnginesRoot.AddEngine(weaponShootingEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponShootingEngine);

        var laserShootingEngine = container.Inject(new LaserShootingEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(laserShootingEngine);

        var plasmaShotEngine = container.Inject(new PlasmaShotEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(plasmaShotEngine);

        var nanoShootingEngine = container.Inject(new NanoShootingEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(nanoShootingEngine);

        var aeroflakShootingEngine = container.Inject(new AeroflakShootingEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(aeroflakShootingEngine);

        var rocketLauncherShootingEngine = container.Inject(new RocketLauncherShootingEngine(weaponFiredObservable, new LockOnStateObserver(lockOnStateObservable)));
        _nodeEnginesRoot.AddEngine(rocketLauncherShootingEngine);
        _tickEngine.Add(rocketLauncherShootingEngine);

        var ionDistorterShootingEngine = container.Inject(new IonDistorterShootingEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(ionDistorterShootingEngine);

        var shootingAfterEffectsEngine = container.Inject(new ShootingAfterEffectsEngine());
        _nodeEnginesRoot.AddEngine(shootingAfterEffectsEngine);

        var projectileHitEngine = container.Inject(new ProjectileHitEngine());
        _nodeEnginesRoot.AddEngine(projectileHitEngine);
        _tickEngine.Add(projectileHitEngine);

        var projectileMotionEngine = container.Inject(new ProjectileMovementEngine());
        _nodeEnginesRoot.AddEngine(projectileMotionEngine);
        _tickEngine.Add(projectileMotionEngine);

        var projectileCollisionEngine = container.Inject(new ProjectileCollisionEngine());
        _nodeEnginesRoot.AddEngine(projectileCollisionEngine);
        _tickEngine.Add(projectileCollisionEngine);

        var ionDistorterEngine = container.Inject(new IonDistorterEngine());
        _nodeEnginesRoot.AddEngine(ionDistorterEngine);
        _tickEngine.Add(ionDistorterEngine);

        var ionDistorterProjectileEngine = container.Inject(new IonDistorterProjectileEngine());
        _nodeEnginesRoot.AddEngine(ionDistorterProjectileEngine);

        var projectileEngine = container.Inject(new ProjectileEngine());
        _nodeEnginesRoot.AddEngine(projectileEngine);
        _tickEngine.Add(projectileEngine);

        var laserProjectileDamageEngine = container.Inject(new LaserProjectileDamageEngine());
        _nodeEnginesRoot.AddEngine(laserProjectileDamageEngine);

        var plasmaProjectileDamageEngine = container.Inject(new PlasmaProjectileDamageEngine());
        _nodeEnginesRoot.AddEngine(plasmaProjectileDamageEngine);

        var rocketProjectileDamageEngine = container.Inject(new RocketProjectileDamageEngine());
        _nodeEnginesRoot.AddEngine(rocketProjectileDamageEngine);

        var nanoProjectileDamageEngine = container.Inject(new NanoProjectileDamageEngine());
        _nodeEnginesRoot.AddEngine(nanoProjectileDamageEngine);

        var ionDistorterEngine2 = container.Inject(new IonDistorterEngine2());
        _nodeEnginesRoot.AddEngine(ionDistorterEngine2);

        var laserWeaponEffectsEngine = container.Inject(new LaserWeaponEffectsEngine(hitInfoSubject));
        _nodeEnginesRoot.AddEngine(laserWeaponEffectsEngine);

        var plasmaWeaponEffectsEngine = container.Inject(new PlasmaWeaponEffectsEngine(hitInfoSubject));
        _nodeEnginesRoot.AddEngine(plasmaWeaponEffectsEngine);

        var aeroflakWeaponEffectsEngine = container.Inject(new AeroflakWeaponEffectsEngine(hitInfoSubject));
        _nodeEnginesRoot.AddEngine(aeroflakWeaponEffectsEngine);

        var rocketLauncherEffectsEngine = container.Inject(new RocketLauncherEffectsEngine(hitInfoSubject));
        _nodeEnginesRoot.AddEngine(rocketLauncherEffectsEngine);

        var projectileImpactEngine = container.Inject(new ProjectileImpactEngine());
        _nodeEnginesRoot.AddEngine(projectileImpactEngine);
        _tickEngine.Add(projectileImpactEngine);

        var splashDamageEngine = container.Inject(new SplashDamageEngine());
        _nodeEnginesRoot.AddEngine(splashDamageEngine);

        var teleportEffectsEngine = container.Build<TeleportEffectsEngine>();
        _nodeEnginesRoot.AddEngine(teleportEffectsEngine);

        var railProjectileTrailEngine = container.Inject(new RailProjectileTrailEngine());
        _nodeEnginesRoot.AddEngine(railProjectileTrailEngine);
        _tickEngine.Add(railProjectileTrailEngine);

        var projectileLifetimeEngine = container.Inject(new ProjectileLifetimeEngine());
        _nodeEnginesRoot.AddEngine(projectileLifetimeEngine);
        _tickEngine.Add(projectileLifetimeEngine);

        // Added without a local variable because it is neither ticked nor registered for
        // notifications; TeslaHitEffectsEngine below is added the same way.
        _nodeEnginesRoot.AddEngine(container.Inject(new ImpactEffectsEngine(hitInfoSubject)));

        var targetScoreEngine = container.Inject(new TargetScoreEngine(cubePlacedObserver, targetDestroyedObservable));
        _nodeEnginesRoot.AddEngine(targetScoreEngine);
        _tickEngine.Add(targetScoreEngine);

        var targetIndicatorEngine = container.Inject(new TargetIndicatorEngine());
        _nodeEnginesRoot.AddEngine(targetIndicatorEngine);
        _tickEngine.Add(targetIndicatorEngine);

        var targetLockEngine = container.Inject(new TargetLockEngine(lockOnStateObservable, itemUnequippedObservable,
            itemObserver, targetDestroyedObservable, weaponFiredObserver));
        _nodeEnginesRoot.AddEngine(targetLockEngine);
        _tickEngine.Add(targetLockEngine);

        var teslaRamEngine = container.Inject(new TeslaRamEngine(weaponFiredObservable, fireCounterObservable, firingObserver));
        _nodeEnginesRoot.AddEngine(teslaRamEngine);
        _tickEngine.Add(teslaRamEngine);
        _contextNotifier.AddFrameworkDestructionListener(teslaRamEngine);

        var teslaEffectsEngine = container.Inject(new TeslaRamShotEngine());
        _nodeEnginesRoot.AddEngine(teslaEffectsEngine);

        _nodeEnginesRoot.AddEngine(container.Inject(new TeslaHitEffectsEngine(hitInfoSubject)));

        var nanoBeamEffectsEngine = container.Inject(new NanoBeamEffectsEngine(
            new NetworkStopNanoBeamObserver(networkStopNanoBeamObservable), firingObserver, hitInfoSubject));
        _nodeEnginesRoot.AddEngine(nanoBeamEffectsEngine);
        _tickEngine.Add(nanoBeamEffectsEngine);
        _contextNotifier.AddFrameworkDestructionListener(nanoBeamEffectsEngine);

        var nanoCrosshairEngine = container.Inject(new NanoCrosshairEngine());
        _nodeEnginesRoot.AddEngine(nanoCrosshairEngine);
        _tickEngine.Add(nanoCrosshairEngine);

        var weaponCrosshairEngine = container.Inject(new CrosshairAccuracyEngine());
        _nodeEnginesRoot.AddEngine(weaponCrosshairEngine);
        _tickEngine.Add(weaponCrosshairEngine);

        var machineGroundedEngine = container.Inject(new MachineGroundedEngine());
        _nodeEnginesRoot.AddEngine(machineGroundedEngine);
        _tickEngine.Add(machineGroundedEngine);
        // Casts the IGroundState bound from ServiceLocator. That object must be a
        // HeadLightManager, otherwise an InvalidCastException stops construction.
        _nodeEnginesRoot.AddEngine((HeadLightManager)container.Build<IGroundState>());

        var weaponCooldownEngine = container.Inject(new WeaponCooldownEngine(new ModuleSelectedObserver(_moduleSelectedObservable)));
        _nodeEnginesRoot.AddEngine(weaponCooldownEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponCooldownEngine);

        var weaponFireEngine2 = container.Inject(new WeaponFireEngine2());
        _nodeEnginesRoot.AddEngine(weaponFireEngine2);

        var weaponFireEngine3 = container.Inject(new WeaponFireEngine3());
        _nodeEnginesRoot.AddEngine(weaponFireEngine3);

        var weaponStateEngine = container.Inject(new WeaponStateEngine());
        _nodeEnginesRoot.AddEngine(weaponStateEngine);

        var weaponSetupEngine = container.Inject(new WeaponSetupEngine());
        _nodeEnginesRoot.AddEngine(weaponSetupEngine);
        // Registered as an initialization listener rather than a destruction listener, so it is
        // notified from OnContextInitialized before BuildGameObjects runs.
        _contextNotifier.AddFrameworkInitializationListener(weaponSetupEngine);

        var shieldRechargeEngine = container.Inject(new ShieldRechargeEngine());
        _nodeEnginesRoot.AddEngine(shieldRechargeEngine);
        _tickEngine.Add(shieldRechargeEngine);

        var materialFadeEngine = container.Inject(new MaterialFadeEngine());
        _nodeEnginesRoot.AddEngine(materialFadeEngine);
        _tickEngine.Add(materialFadeEngine);

        var shieldDamageEngine = container.Inject(new ShieldDamageEngine());
        _nodeEnginesRoot.AddEngine(shieldDamageEngine);

        var shieldEngine = container.Inject(new ShieldEngine());
        _nodeEnginesRoot.AddEngine(shieldEngine);

        var cloakPowerEngine = container.Inject(new CloakPowerEngine(itemUnequippedObservable, itemObserver));
        _nodeEnginesRoot.AddEngine(cloakPowerEngine);
        _tickEngine.Add(cloakPowerEngine);
        _contextNotifier.AddFrameworkDestructionListener(cloakPowerEngine);

        var killStreakEngine = container.Inject(new PlayerWeaponEngine(targetDestroyedObservable, intObserver, weaponFiredObserver));
        _nodeEnginesRoot.AddEngine(killStreakEngine);
        _contextNotifier.AddFrameworkDestructionListener(killStreakEngine);

        var weaponStatsEngine = container.Inject(new WeaponStatsEngine());
        _nodeEnginesRoot.AddEngine(weaponStatsEngine);

        var cloakTimingEngine = container.Inject(new CloakTimingEngine());
        _nodeEnginesRoot.AddEngine(cloakTimingEngine);

        var weaponReadyEngine = container.Inject(new WeaponReadyEngine(new WeaponReadyObserver(weaponReadyObservable),
            itemUnequippedObservable, itemObserver));
        _nodeEnginesRoot.AddEngine(weaponReadyEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponReadyEngine);
        _tickEngine.Add(weaponReadyEngine);

        // The movement engines from here on, covering thrusters, wheels, rotors, wings and the
        // rudder, follow the same pattern; among them only WheelEngine is not ticked.
        var playerThrustersManagerEngine = container.Inject(new PlayerThrustersManagerEngine());
        _nodeEnginesRoot.AddEngine(playerThrustersManagerEngine);
        _tickEngine.Add(playerThrustersManagerEngine);

        var thrusterEngine = container.Inject(new ThrusterEngine());
        _nodeEnginesRoot.AddEngine(thrusterEngine);
        _tickEngine.Add(thrusterEngine);

        var machineThrusterAudioEngine = container.Inject(new MachineThrusterAudioEngine());
        _nodeEnginesRoot.AddEngine(machineThrusterAudioEngine);
        _tickEngine.Add(machineThrusterAudioEngine);

        var wheelEngine = container.Inject(new WheelEngine());
        _nodeEnginesRoot.AddEngine(wheelEngine);

        var rotorMachineEngine = container.Inject(new RotorMachineEngine());
        _nodeEnginesRoot.AddEngine(rotorMachineEngine);
        _tickEngine.Add(rotorMachineEngine);

        var hoverEngine = container.Inject(new RotorBladeAudioEngine());
        _nodeEnginesRoot.AddEngine(hoverEngine);
        _tickEngine.Add(hoverEngine);

        var rotorGraphicsEngine = container.Inject(new RotorGraphicsEngine());
        _nodeEnginesRoot.AddEngine(rotorGraphicsEngine);
        _tickEngine.Add(rotorGraphicsEngine);

        var wingEngine = container.Inject(new WingEngine());
        _nodeEnginesRoot.AddEngine(wingEngine);
        _tickEngine.Add(wingEngine);

        var rudderEngine = container.Inject(new RudderEngine());
        _nodeEnginesRoot.AddEngine(rudderEngine);
        _tickEngine.Add(rudderEngine);

        // The subclass adds its engines once every shared engine is in place.
        SetUpEntitySystemForContext();
    }

    /// <summary>
    /// Creates the legacy engines root and fills it with the input, GUI, render, physics and
    /// item-descriptor engines. Everything added in this method goes to enginesRoot, not to the
    /// node root.
    /// </summary>
    void BuildClasses()
    {
        enginesRoot = new EnginesRoot();

        var cursorMode = container.Build<ICursorMode>();
        var requestFactory = container.Build<IServiceRequestFactory>();
        guiNavigator = container.Build<IGuiNavigator>();

        // Input comes from four plugins passed to a single InputEngine, and only the keyboard
        // plugin takes the cursor mode.
        var inputEngine = new InputEngine(container.Build<CursorController>(),
        new IInputPlugin[]
        {
            new KeyboardInput(cursorMode),
            new TouchInput(),
            new GamepadInput(),
            new MouseInput()
        });

        enginesRoot.AddEngine(inputEngine);
        _tickEngine.Add(inputEngine);

        var guiFadeEngine = container.Inject(new GuiFadeEngine());

        enginesRoot.AddEngine(guiFadeEngine);
        _tickEngine.Add(guiFadeEngine);

        enginesRoot.AddEngine(new DispatchBridge(container.Build<IDispatchWorldSwitching>()));

        enginesRoot.AddComponent(container.Build<CharacterInputComponent>());

        // RenderComponent is registered three ways: as an engine, as a tickable and as a component
        // of the legacy root. EmoticonComponent below is ticked and added as a component, but not
        // as an engine.
        var renderComponent = container.Build<RenderComponent>();
        enginesRoot.AddEngine(renderComponent);
        _tickEngine.Add(renderComponent);
        enginesRoot.AddComponent(renderComponent);

        var emoticonComponent = container.Build<EmoticonComponent>();
        _tickEngine.Add(emoticonComponent);
        enginesRoot.AddComponent(emoticonComponent);

        var mechPhysicsEngine = container.Build<MechPhysicsEngine>();
        enginesRoot.AddEngine(mechPhysicsEngine);
        _tickEngine.Add(mechPhysicsEngine);

        // Receives the service request factory resolved at the top of the method as a constructor
        // argument and is not passed to Inject.
        var itemDescriptorConverterEngine = new ItemDescriptorConverterEngine(requestFactory);
        enginesRoot.AddEngine(itemDescriptorConverterEngine);
        _tickEngine.Add(itemDescriptorConverterEngine);

        var updateItemDescriptorEngine = container.Inject(new UpdateItemDescriptorEngine());
        enginesRoot.AddEngine(updateItemDescriptorEngine);

        var setGameObjectFactoryEngine = container.Inject(new SetGameObjectFactoryEngine());
        enginesRoot.AddEngine(setGameObjectFactoryEngine);
        _tickEngine.Add(setGameObjectFactoryEngine);

        // The subclass's legacy engines are added after the shared ones and before the chat screen
        // is registered.
        SetUpEntitySystemForContextLegacy();

        guiNavigator.RegisterScreens(new ChatScreenPresenter[] { container.Build<ChatScreenPresenter>() });
    }

    /// <summary>
    /// The Build calls discard their results; they only make the container create these services
    /// during construction. Objects made with new and passed to Inject are not stored, except
    /// ChatModerator and AudioEventPlayer2, which are kept in fields and registered with the
    /// notifier.
    /// </summary>
    void PreserveInstances()
    {
        container.Build<KillBonusHandler>();
        container.Build<PlayerEffectSpawner>();
        container.Build<MachineDestroyedHandler>();
        container.Build<BattleEventHandler>();
        container.Build<TargetPlayerHandler>();
        container.Build<WorldSwitchTracker>();
        container.Build<SpectatorController>();
        container.Build<KillFeedController>();

        // ReplayRecorder needs an explicit Initialize call once it has been built.
        var replayRecorder = container.Build<ReplayRecorder>();
        replayRecorder.Initialize();

        container.Build<BattleStartHandler>();
        container.Inject(new ItemEntityBuilder());

        _chatModerator = container.Inject(new ChatModerator());
        _contextNotifier.AddFrameworkDestructionListener(_chatModerator);

        // Registered for both notifications, so it is called from OnContextInitialized and from
        // OnContextDestroyed.
        _frameworkLifecycleListener = container.Inject(new AudioEventPlayer2());
        _contextNotifier.AddFrameworkInitializationListener(_frameworkLifecycleListener);
        _contextNotifier.AddFrameworkDestructionListener(_frameworkLifecycleListener);

        container.Inject(new InputFocusHandler());
        container.Inject(new CommandHandler());

        // Called last, so the subclass sees every shared binding, engine and instance.
        BuildClassesForContext();
    }

    /// <summary>
    /// Runs first in the constructor, before the forced collection and before any container exists,
    /// so singleton state is torn down before anything in this context is built.
    /// </summary>
    void ResetSingletons()
    {
        SingletonBase.Teardown();
        SingletonBase.Teardown();
        SingletonBase.Teardown();
        SingletonBase.Teardown();
        SingletonBase.Teardown();
    }
}
