/*
 * Acts as the composition root for the main level. Its constructor tears down singletons, forces a
 * garbage collection and then, in a fixed order, checks for an external process, fills the IoC
 * container with bindings, and wires engines, tickers and screens from that container. After that,
 * the Unity context drives the lifecycle callbacks. OnContextCreated walks the holder's
 * MonoBehaviours and either injects each one or adds it as an entity component.
 * OnContextInitialized and OnContextDestroyed fan out through the shared notifier to the listeners
 * registered during setup. The container, the engines root, the ticker and the notifier are the
 * shared state that ties these steps together.
 */
using System;
using UnityEngine;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.ES.Legacy;
using Svelto.Ticker;
using Svelto.ServiceLayer;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;

/// <summary>
/// Implements three roles: the composition root that Unity's context calls, the listener for
/// MonoBehaviours joining or leaving the hierarchy, and the entity system context through which
/// components reach the container and the engines root.
/// </summary>
public sealed class MainLevel : ICompositionRoot, IUnityContextHierarchyChangedListener, IEntitySystemContext
{
	public MainLevel ()
	{
		// Teardown runs first, so singleton state is cleared before the new object graph is built.
		TeardownSingletons ();
		// Collect followed by WaitForPendingFinalizers blocks until finalizers of the objects just
		// released have run, and only then does initialization continue.
		System.GC.Collect ();
		System.GC.WaitForPendingFinalizers ();
		// Every setup step sits inside this try, so a throw in any of them skips the steps after
		// it rather than aborting construction.
		try
		{
			new Login.BootstrapConfig ().DeleteKeyChecked (Login.BootstrapConfig.ShadersKeyName);

			// The order is required. InitializeFramework sets the flag that InitializeDependencies
			// reads, and InitializeEngines builds objects from bindings that
			// InitializeDependencies must already have registered.
			InitializeFramework ();
			InitializeDependencies ();
			InitializeEngines ();
		}
		catch (Exception e) 
		{
			// The exception is reported to the cached remote logger with its message and stack
			// trace, and then to the local console. It is not rethrown, so the constructor returns
			// normally even when setup stopped partway.
			RemoteLogger.LogErrorCached (StringResolver.ResolveString (1518539919), e.Message, e.StackTrace, null);
			Utility.Console.LogError ("Encountered an error before we can fully load the game: " + e);
		}
	}

	/// <summary>
	/// Called by the context once the holder exists, so that injection covers MonoBehaviours
	/// already placed under it.
	/// </summary>
	void ICompositionRoot.OnContextCreated (UnityContext contextHolder)
	{
		Transform contextHolderTransform = contextHolder.transform;

		//not all the injections are supposed to happen at c'tor.
		//limit the injections to objects existing under the MainLevel hierarchy
		//in the hierarchy accessible by the contextHolder
		MonoBehaviour[] gos = contextHolderTransform.GetComponentsInChildren<MonoBehaviour> (true);

		// The true argument to GetComponentsInChildren also collects components on inactive
		// objects, so those are routed here as well.
		foreach (MonoBehaviour mb in gos)
		{
			// Unity's overloaded equality treats destroyed objects as null, so such entries are
			// skipped.
			if (mb != null)
			{
				(this as IUnityContextHierarchyChangedListener).OnMonobehaviourAdded (mb);
			}
		}
	}

	#region IUnityContextHierarchyChangedHandler implementation
	/// <summary>
	/// Routes each MonoBehaviour one of two ways. An IComponent goes through AddComponent, which
	/// injects it and registers it with the engines root. Any other MonoBehaviour is only injected.
	/// Either way, each object is injected exactly once.
	/// </summary>
	void IUnityContextHierarchyChangedListener.OnMonobehaviourAdded (MonoBehaviour newMonoBehaviour)
	{
		if (newMonoBehaviour is IComponent)
		{
			(this as IEntitySystemContext).AddComponent (newMonoBehaviour as IComponent);
		}
		else
			container.Inject (newMonoBehaviour);
	}

	/// <summary>
	/// Only IComponent instances are undone here, by removal from the engines root. Plain
	/// MonoBehaviours were only injected, so nothing is reversed for them.
	/// </summary>
	void IUnityContextHierarchyChangedListener.OnMonobehaviourRemoved (MonoBehaviour removedMonoBehaviour)
	{
		if (removedMonoBehaviour is IComponent)
		{
			(this as IEntitySystemContext).RemoveComponent (removedMonoBehaviour as IComponent);
		}
	}

	/// <summary>
	/// Injection comes before AddComponent, so the engines root receives a component whose
	/// dependencies are already filled.
	/// </summary>
	void IEntitySystemContext.AddComponent (IComponent entityComponent)
	{
		container.Inject (entityComponent);
		enginesRoot.AddComponent (entityComponent);
	}

	/// <summary>
	/// Only detaches the component from the engines root. Its injected dependencies are left in
	/// place.
	/// </summary>
	void IEntitySystemContext.RemoveComponent (IComponent entityComponent)
	{
		enginesRoot.RemoveComponent (entityComponent);
	}
	#endregion

	/// <summary>
	/// Runs after OnContextCreated. ErrorWindow.Init needs gameObjectFactory, which
	/// InitializeDependencies sets, and the notifier reaches the listeners that InitializeImports
	/// registered.
	/// </summary>
	void ICompositionRoot.OnContextInitialized ()
	{
		Utility.Console.LogWarning ("Initializing CompositionRoot.");

		ErrorWindow.Init (gameObjectFactory);

		_frameworkInitializationNotifier.NotifyFrameworkInitialized ();

		// The as-cast depends on IDispatchWorldSwitching being bound to GameModeProvider in
		// InitializeDependencies. Bound to any other type, the cast yields null.
		var dispatchWorld = container.Build<IDispatchWorldSwitching> () as GameModeProvider;
		dispatchWorld.SwitchWorld ();
	}

	/// <summary>
	/// Mirrors OnContextInitialized. Destruction listeners such as the lifecycle listener,
	/// LanguageSync and ChatModerator are notified first, and then the error window is disposed.
	/// </summary>
	void ICompositionRoot.OnContextDestroyed ()
	{
		_frameworkInitializationNotifier.NotifyFrameworkDeinitialized ();
		ErrorWindow.Dispose ();
	}

	/// <summary>
	/// The setter is private and is assigned only in InitializeDependencies. Until then the getter
	/// returns null.
	/// </summary>
	public IContainer container
	{
		get
		{
			return _container;
		}

		private set
		{
			_container = value;
		}
	}

	/// <summary>
	/// Assigned only in InitializeEngines. Components passed to AddComponent before that point
	/// would find no root.
	/// </summary>
	public IEnginesRoot enginesRoot
	{
		get
		{
			return _enginesRoot;
		}

		private set
		{
			_enginesRoot = value;
		}
	}

	/// <summary>
	/// Records whether a process with a resolved name is running. The flag later decides whether
	/// GameEventsBridge is both bound and built.
	/// </summary>
	void InitializeFramework ()
	{
		_gameEventsProcessRunning = ProcessChecker.IsProcessRunning (StringResolver.ResolveString (1518539801));
	}

	/// <summary>
	/// The shared notifier is handed to the container. Bindings given an instance register that
	/// exact object, while the rest name only the type for the container to supply.
	/// </summary>
	void InitializeDependencies ()
	{
		container = new ContextContainer (_frameworkInitializationNotifier);

		// The same ticker instance is given to the local EnginesRoot, bound as ITicker, and later
		// fed tickables in InitializeEngines.
		_ticker = new FrameTicker ();
		Svelto.ES.EnginesRoot enginesRoot = new Svelto.ES.EnginesRoot (_ticker);
		this.gameObjectFactory = new GameObjectFactory (this);

		// MainLevel binds itself as IEntitySystemContext and also as a weak reference to that
		// interface, so consumers can hold either a strong or a weak handle to this context.
		container.Bind<IEntitySystemContext> ().AsSingle<MainLevel> (this);
		container.Bind<Svelto.DataStructures.WeakReference<IEntitySystemContext>> ().AsSingle (new Svelto.DataStructures.WeakReference<IEntitySystemContext> (this));
		// MonoBehaviourFactory and GameObjectFactory both receive this instance, so objects they
		// create can route back through this context.
		container.Bind<IMonoBehaviourFactory> ().AsSingle<MonoBehaviourFactory> (new MonoBehaviourFactory (this));
		container.Bind<IGameObjectFactory> ().AsSingle<IGameObjectFactory> (gameObjectFactory);
		container.Bind<IServiceRequestFactory> ().AsSingle<ServiceRequestFactory2> ();
		container.Bind<ITicker> ().AsSingle<ITicker> (_ticker);
		container.Bind<ICubeList> ().AsSingle<CubeList> ();
		container.Bind<IEditorCubeFactory> ().AsSingle<CubeFactory> ();
		container.Bind<ICubeFactory> ().AsSingle<CubeFactory> ();
		container.Bind<IGameplayService> ().AsSingle<GameplayService> ();
		container.Bind<BadgeEventSource> ().AsSingle<GameSettings> ();
		container.Bind<CommandBuilder> ().AsSingle<Svelto.IoC.CommandFactory> ();
		container.Bind<ICubeHolder> ().AsSingle<CubeHolder> ();
		container.Bind<ICursorMode> ().AsSingle<CursorModeController> ();
		container.Bind<CubeConfig> ().AsSingle<AudioPlayer> ();
		container.Bind<IMissionService> ().AsSingle<MissionService> ();
		container.Bind<IAchievements> ().AsSingle<CubeInfoCache> ();
		container.Bind<IStorage> ().AsSingle<CubeRarityService> ();
		container.Bind<EarningsClaimService> ().AsSingle<ServerDataLoader> ();
		container.Bind<IGameModeSelector> ().AsSingle<GameModeHolder> ();
		container.Bind<INormalBattleAvailability> ().AsSingle<GameModeAvailabilityChecker> ();
		container.Bind<IDispatchWorldSwitching> ().AsSingle<GameModeProvider> ();
		container.Bind<GameSystemBase> ().AsSingle<NullEventHandler> ();
		container.Bind<IPlayerLevel> ().AsSingle<PlayerLevelProvider> ();
		container.Bind<IPlayerLevelData> ().AsSingle<PlayerLevelData> ();
		container.Bind<ITotalRPEarned> ().AsSingle<TotalRpEarned> ();
		container.Bind<IPlayerLevelAdvancementController> ().AsSingle<PlayerLevelAdvancement> ();
		container.Bind<CpuBudgetSource> ().AsSingle<CpuPowerTracker> ();
		container.Bind<IMachineTeleportAudio> ().AsSingle<MachineTeleportAudioFabric> ();
		// The pause menu is built here with its own TransitionDispatcher instead of being left to
		// the container.
		container.Bind<IPauseMenuController> ().AsSingle<PauseMenuController2> (new PauseMenuController2 (new TransitionDispatcher ()));
		container.Bind<IAnalytics> ().AsSingle<Analytics> ();
		container.Bind<IRewardSource> ().AsSingle<RewardSource> ();
		container.Bind<EventDispatcherFactoryBase> ().AsSingle<Economy> ();
		container.Bind<ISaveSystem> ().AsSingle<BindableFactory> ();
		container.Bind<IProfile> ().AsSingle<PlayerProfile> ();
		container.Bind<IShop> ().AsSingle<Shop2> ();
		container.Bind<ILeaderboard> ().AsSingle<ProviderFactory> ();
		container.Bind<IQuestLog> ().AsSingle<GameServiceRequestFactory> ();
		container.Bind<IBootstrapper> ().AsSingle<ComponentRegistrations> ();
		container.Bind<IFactoryRegistry> ().AsSingle<ServiceRequestRelations> ();
		container.Bind<DataServiceFactory> ().AsSingle<InputMapper> ();
		container.Bind<IRobotCommander> ().AsSingle<BehaviourFactory> ();
		container.Bind<IVolumeControl> ().AsSingle<VolumeControl> ();
		container.Bind<IUiRouter> ().AsSingle<RoboShopPresenter> ();
		container.Bind<ChatPresenterBase> ().AsSingle<MothershipController> ();
		container.Bind<IDamageModel> ().AsSingle<DamageModel> ();

		// A single PlacementObservable is shared by CubePlacementHandler and the
		// InvalidPlacementObserver inside PopupMessagePresenter, so both operate on the same
		// observable.
		var placementObservable = new PlacementObservable ();

		container.Bind<CubePlacementHandler> ().AsSingle<CubePlacementHandler> (new CubePlacementHandler (placementObservable));
		container.Bind<PopupMessagePresenter> ().AsSingle<PopupMessagePresenter> (new PopupMessagePresenter (new InvalidPlacementObserver (placementObservable)));
		container.Bind<IUiRouter> ().AsSingle<RoboShopPresenter> ();
		container.Bind<GameStateStore> ().AsSingle<GuiScreenManager> ();
		container.Bind<GuiControllerBase> ().AsSingle<GuiScreenManager> ();
		container.Bind<IEffectsPool> ().AsSingle<EffectsPool> ();
		container.Bind<PlayerRosterService> ().AsSingle<FrameworkDestructionListener> ();
		container.Bind<ElapsedTimer> ().AsSingle<ElapsedTimer> ();
		container.Bind<AvatarInjectorService> ().AsSingle<AvatarAtlasHolder> ();
		// Both Svelto.ES interfaces resolve to the same EnginesRoot instance created above with
		// the ticker.
		container.Bind<Svelto.ES.IEnginesRoot> ().AsSingle<Svelto.ES.EnginesRoot> (enginesRoot);
		container.Bind<Svelto.ES.IEntityFactory> ().AsSingle<Svelto.ES.EnginesRoot> (enginesRoot);

		// BindSelf registers each type under its own type, so it is later resolved by its concrete
		// name.
		container.BindSelf<SellRobotPresenter> ();
		container.BindSelf<AudioMixer> ();
		container.BindSelf<TimeScaleController> ();
		container.BindSelf<GuiInputController> ();
		container.BindSelf<ResourcePool> ();
		container.BindSelf<GameClock> ();
		container.BindSelf<RobotSpawner> ();
		container.BindSelf<CubeCategorySelector> ();
		container.BindSelf<ItemCountTracker> ();
		container.BindSelf<LeagueBadgeCounter> ();
		container.BindSelf<CubePowerController> ();
		container.BindSelf<ParticleFactory> ();
		container.BindSelf<MothershipRepairController> ();
		container.BindSelf<CubeList> ();
		container.BindSelf<Mothership.Forge.ForgeCart> ();
		container.BindSelf<HintController> ();
		container.BindSelf<ScoreKeeper> ();
		container.BindSelf<ObjectiveTracker> ();
		container.BindSelf<HudRefresher> ();
		container.BindSelf<ResourceLoader> ();
		container.BindSelf<WeaponSystem> ();
		container.BindSelf<CharacterInputComponent4> ();
		container.BindSelf<AccessGate> ();
		container.BindSelf<HudPanel> ();
		container.BindSelf<MenuNavigator> ();
		container.BindSelf<ScreenController> ();
		container.BindSelf<DialogueSystem> ();
		container.BindSelf<AchievementTracker> ();
		container.BindSelf<NotificationCenter> ();
		container.BindSelf<Localizer> ();
		container.BindSelf<SaveService> ();
		container.BindSelf<SessionLoader> ();
		container.BindSelf<CpuPowerGaugeController> ();
		container.BindSelf<TopBarGuiScreen> ();
		container.BindSelf<ScreenFader> ();
		container.BindSelf<SocialScreen> ();
		container.BindSelf<CursorController> ();
		container.BindSelf<SettingsMenu> ();
		container.BindSelf<QuitListenerManager> ();
		container.BindSelf<SalvageCrateScreenController> ();
		container.BindSelf<ConsoleCommands> ();
		container.BindSelf<UiAnimator> ();
		container.BindSelf<MusicPlayer> ();
		container.BindSelf<GarageSlotPresenter> ();
		container.BindSelf<VibrationFeedback> ();
		container.BindSelf<AnalyticsTracker> ();
		container.BindSelf<CheatDetector> ();
		container.BindSelf<ControlSettingsMenu> ();
		container.BindSelf<GarageGuiScreen> ();
		container.BindSelf<MothershipPropToggle> ();
		container.BindSelf<BuildModeScreen> ();
		container.BindSelf<PlatoonPanelRefs> ();
		container.BindSelf<SessionTimer> ();
		container.BindSelf<PlayerHud> ();
		container.BindSelf<GameModeProvider> ();
		container.BindSelf<Mothership.RoboData> ();
		container.BindSelf<SpawnPointRegistry> ();
		container.BindSelf<CountdownTimer> ();
		container.BindSelf<MessageQueue> ();
		container.BindSelf<PlayerSettingsStore> ();
		container.BindSelf<FriendSlots> ();
		container.BindSelf<TelemetrySender> ();
		container.BindSelf<ChatService> ();
		container.BindSelf<NpcDirector> ();
		container.BindSelf<FriendSlots> ();
		container.BindSelf<ChatModerator> ();
		container.BindSelf<EnemyWaveSystem> ();
		container.BindSelf<TimerService> ();
		container.BindSelf<CursorLockService> ();
		container.BindSelf<LevelLoader> ();
		container.BindSelf<PlatoonController> ();
		container.BindSelf<PlatoonInvitePresenter> ();
		container.BindSelf<FogController> ();
		container.BindSelf<FriendsManager> ();
		container.BindSelf<ReplaceErrorPopup> ();
		container.BindSelf<PathFinder> ();
		container.BindSelf<AudioSettings> ();
		container.BindSelf<AudioSettings2> ();
		container.BindSelf<VoiceSystem> ();
		container.BindSelf<ParticleBank> ();
		container.BindSelf<DecalPool> ();
		container.BindSelf<ChatScreenPresenter> ();
		container.BindSelf<InfoDialogPresenter> ();
		container.BindSelf<GarageSlotThumbnailSync> ();
		container.BindSelf<RoboShopPresenter> ();
		container.BindSelf<RobotShopScreen> ();
		container.BindSelf<RobotShopPresenter> ();
		container.BindSelf<RobotShopTransactionPresenter> ();
		container.BindSelf<GarageLoadingController> ();
		container.BindSelf<MessageEvents> ();
		container.BindSelf<Mothership.LoadingIconPresenter> ();
		container.BindSelf<CameraShake2> ();
		container.BindSelf<ThumbnailLoader> ();
		container.BindSelf<AmmoCrateSpawner> ();
		container.BindSelf<RateYourRobotController> ();
		container.BindSelf<MachineLoader> ();
		container.BindSelf<CubeChangeNotifier> ();
		container.BindSelf<CubeViewController> ();
		container.BindSelf<TrailRenderer2> ();
		container.BindSelf<FloatPairNotifier> ();
		container.BindSelf<WeaponInventory> ();
		container.BindSelf<GameModeAvailabilityChecker> ();
		container.BindSelf<MeleeSystem> ();
		container.BindSelf<VehicleSpawner> ();
		container.BindSelf<DoorController> ();
		container.BindSelf<RequestController> ();
		container.BindSelf<EnterCodeScreenPresenter> ();
		container.BindSelf<GameObjectPool> ();
		container.BindSelf<DamageNumbers> ();
		container.BindSelf<RagdollSystem> ();
		container.BindSelf<ResourcePool> ();
		container.BindSelf<MirrorModeInput> ();
		container.BindSelf<Mothership.GhostCube> ();
		container.BindSelf<Mothership.MachineCollisionChecker> ();
		container.BindSelf<JetpackSystem> ();
		container.BindSelf<LeagueScreenComponent> ();
		container.BindSelf<CrouchController> ();
		container.BindSelf<LeanController> ();
		container.BindSelf<AimAssist> ();
		container.BindSelf<RecoilController> ();
		container.Bind<CubeCollisionResolver> ().AsSingle<CubeCollisionResolver> ();
		container.BindSelf<Mothership.MachineEditorBuilder> ();
		container.BindSelf<GargeSlotsUsedTracker> ();
		container.BindSelf<GameBootstrapper> ();
		container.BindSelf<MachineServiceStarter> ();
		container.BindSelf<WorldSwitchTracker> ();
		container.BindSelf<LanguageSync> ();

		// Only when the process check succeeded. InitializeImports applies the same check before
		// building this type.
		if (_gameEventsProcessRunning)
			container.BindSelf<GameEventsBridge> ();

		container.BindSelf<AvatarSelectionPresenter2> ();
		container.BindSelf<AvatarSelectionPresenter> ();
		container.BindSelf<LevelUpScreenController> ();
		container.BindSelf<FriendList> ();
		container.BindSelf<UpdatePlayerProgressCommand> ();
		container.BindSelf<PanelController> ();
		container.BindSelf<GameStateProvider> ();
		container.BindSelf<RoomRegistry> ();
		container.BindSelf<PaintColorScreen> ();
		container.BindSelf<MapRotation> ();
		container.BindSelf<ReplayRecorder> ();
		container.BindSelf<LoadoutController> ();
		container.BindSelf<ItemDescriptorSpriteUtility> ();
		container.BindSelf<InventoryPresenter> ();
		container.BindSelf<Mothership.BundleAwardController> ();
		container.BindSelf<BuildModeEditingInput> ();
		container.BindSelf<OverlayProvider> ();
		container.BindSelf<PurchaseSyncTicker> ();
		container.BindSelf<EditingInputHandler> ();
		container.BindSelf<CurrencyWallet> ();
		container.BindSelf<LoadingScreenController> ();
		container.BindSelf<Broadcaster> ();
	}

	/// <summary>
	/// Creates the engines root, then builds screens, engines and tickables out of the container.
	/// For this reason it must run after InitializeDependencies.
	/// </summary>
	void InitializeEngines ()
	{
		enginesRoot = new EnginesRoot ();

		ICursorMode cursorMode = container.Build<ICursorMode> ();
		GameStateStore screenManager = container.Build<GameStateStore> ();

		// Each Build resolves through the bindings above. The pause menu is cast with as, so it
		// enters the array as null if its implementation is not a GuiScreenBase.
		screenManager.RegisterScreens (new GuiScreenBase[]
		{
			container.Build<IPauseMenuController> () as GuiScreenBase,
			container.Build<HudPanel> (),
			container.Build<ScreenFader> (),
			container.Build<UiAnimator> (),
			container.Build<BuildModeScreen> (),
			container.Build<GarageGuiScreen> (),
			container.Build<RobotShopScreen> (),
			container.Build<PlayerHud> (),
			container.Build<SessionTimer> (),
			container.Build<LevelLoader> (),
			container.Build<TopBarGuiScreen> (),
			container.Build<SocialScreen> (),
			container.Build<ChatScreenPresenter> (),
			container.Build<InfoDialogPresenter> (),
			container.Build<EnterCodeScreenPresenter> (),
			container.Build<LevelUpScreenController> (),
			container.Build<LeagueScreenComponent> (),
			container.Build<CrouchController> (),
			container.Build<LeanController> (),
			container.Build<PaintColorScreen> (),
			container.Build<InventoryPresenter> (),
			container.Build<Mothership.BundleAwardController> (),
			container.Build<SalvageCrateScreenController> (),
			container.Build<NotificationCenter> (),
			container.Build<Localizer> (),
			container.Build<SaveService> (),
			container.Build<AudioMixer> ()
		});

		// One InputEngine combines four input plugins. The keyboard plugin shares the cursor mode
		// built above.
		InputEngine inputEngine = new InputEngine (container.Build<CursorController> (), new IInputPlugin[]
		{
			new KeyboardInput (cursorMode),
			new GamepadInput (),
			new TouchInput (),
			new MouseInput ()
		});
		// The input engine is added both to the engines root and to the ticker, so it takes part
		// in both.
		enginesRoot.AddEngine (inputEngine);
		_ticker.Add (inputEngine);

		// Wraps the container's GameModeProvider and registers it with the engines root.
		enginesRoot.AddEngine (new DispatchBridge (container.Build<GameModeProvider> ()));

		// SequenceRunner wraps the screen manager, and the remaining calls add container-built
		// objects to the shared ticker.
		_ticker.Add (new SequenceRunner (screenManager));
		_ticker.Add (container.Build<HintController> ());
		_ticker.Add (container.Build<MusicPlayer> ());
		_ticker.Add (container.Build<EnemyWaveSystem> ());
		_ticker.Add (container.Build<PlatoonInvitePresenter> ());
		_ticker.Add (container.Build<ReplaceErrorPopup> ());
		_ticker.Add (container.Build<UiAnimator> ());
		_ticker.Add (container.Build<CubeCollisionResolver> ());
		_ticker.Add (container.Build<InventoryPresenter> ());
		_ticker.Add (container.Build<PurchaseSyncTicker> ());
		_ticker.Add (container.Build<CheatDetector> ());
		_ticker.Add (container.Build<AnalyticsTracker> ());

		// The gameplay engine takes the screen manager built above along with several
		// container-built systems, and it is then added as a component.
		GameplayEngine gameplayEngine = new GameplayEngine (container.Build<CommandBuilder> (), screenManager, container.Build<WeaponInventory> (), container.Build<GameModeAvailabilityChecker> (), container.Build<VehicleSpawner> (), container.Build<MeleeSystem> (), container.Build<DoorController> (), container.Build<JetpackSystem> ());

		// These objects join the engines root through AddComponent rather than AddEngine.
		enginesRoot.AddComponent (gameplayEngine);
		enginesRoot.AddComponent (container.Build<CharacterInputComponent4> ());
		enginesRoot.AddComponent (container.Build<MirrorModeInput> ());
		enginesRoot.AddComponent (container.Build<WeaponSystem> ());
		enginesRoot.AddComponent (container.Build<PanelController> ());
		enginesRoot.AddComponent (container.Build<GameStateProvider> ());
		enginesRoot.AddComponent (container.Build<RobotShopPresenter> ());
		enginesRoot.AddComponent (container.Build<BuildModeEditingInput> ());
		enginesRoot.AddComponent (container.Build<EditingInputHandler> ());

		// Runs last, once screens, engines and tickables are in place.
		InitializeImports ();
	}

	/// <summary>
	/// Builds a set of bound types and discards the results. It also injects new instances and
	/// registers them with the notifier. All of this has to finish before OnContextInitialized
	/// fires the notifications.
	/// </summary>
	void InitializeImports ()
	{
		// The loader is injected and then dropped; no reference to it is kept here.
		container.Inject (new AvatarPresetLoader ());
		container.Build<Mothership.MachineEditorBuilder> ();
		container.Build<GargeSlotsUsedTracker> ();
		container.Build<GameBootstrapper> ();
		container.Build<WorldSwitchTracker> ();
		container.Build<CubeViewController> ();
		container.Build<MothershipRepairController> ();
		container.Build<RagdollSystem> ();
		container.Build<LoadoutController> ();
		// Inject returns the instance it filled, and that instance is kept in a field. The
		// lifecycle listener hears both initialization and destruction.
		_frameworkLifecycleListener = container.Inject (new FrameworkLifecycleListener ());
		_frameworkInitializationNotifier.AddFrameworkInitializationListener (_frameworkLifecycleListener);
		_frameworkInitializationNotifier.AddFrameworkDestructionListener (_frameworkLifecycleListener);
		// LanguageSync and ChatModerator are registered for destruction only, so they are not told
		// when the framework finishes initializing.
		_sceneCleanupHandler = container.Inject (new LanguageSync ());
		_frameworkInitializationNotifier.AddFrameworkDestructionListener (_sceneCleanupHandler);
		_chatModerator = container.Inject (new ChatModerator ());
		_frameworkInitializationNotifier.AddFrameworkDestructionListener (_chatModerator);
		_garageLoadingController = container.Inject (new GarageLoadingController ());

		// Built only under the same process flag that controlled its binding, so Build is never
		// asked for an unbound type.
		if (_gameEventsProcessRunning)
			container.Build<GameEventsBridge> ();
	}

	/// <summary>
	/// Formats with a two-digit month and day, a four-digit year and 24-hour time. The '/' in a
	/// custom format becomes the current culture's date separator, so the output can vary by
	/// locale.
	/// </summary>
	public string GetTimestamp (DateTime value)
	{
		return value.ToString ("MM/dd/yyyy HH:mm:ss");
	}

	/// <summary>
	/// Called first in the constructor, ahead of the GC calls and all container setup.
	/// </summary>
	void TeardownSingletons ()
	{
		SingletonBase.Teardown ();
		SingletonBase.Teardown ();
		SingletonBase.Teardown ();
		SingletonBase.Teardown ();
		SingletonBase.Teardown ();
	}

	IGameObjectFactory gameObjectFactory;
	/// <summary>
	/// Holds the same instance that is bound as ITicker. InitializeEngines adds tickables to it
	/// directly.
	/// </summary>
	ITicker _ticker;
	/// <summary>
	/// Set by InitializeFramework and read in both InitializeDependencies and InitializeImports.
	/// </summary>
	bool _gameEventsProcessRunning;
	/// <summary>
	/// Keep the injected instances that InitializeImports creates, including those registered with
	/// the notifier.
	/// </summary>
	LanguageSync _sceneCleanupHandler;
	GarageLoadingController _garageLoadingController;
	ChatModerator _chatModerator;
	FrameworkLifecycleListener _frameworkLifecycleListener;
	IContainer _container;
	IEnginesRoot _enginesRoot;
	/// <summary>
	/// Field initializers run before the constructor body, so this notifier exists when
	/// InitializeDependencies passes it to the container.
	/// </summary>
	IContextNotifer _frameworkInitializationNotifier = new ContextNotifier ();
}
