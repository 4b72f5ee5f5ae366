/*
 * Runs the front-end startup sequence once the framework reports that it is initialized. A
 * coroutine on TaskRunner disables shortcuts, shows a loading overlay, waits frame by frame on a
 * chain of injected services, and asks a Steam-keyed service for bundle awards when Steam is
 * usable. It then opens pending screens one at a time and waits for each to close. The coroutine
 * and the service callbacks share the isLoadingBundles flag, which is set when the request is
 * built and cleared by whichever callback ends the bundle flow, and the bundlesAwarded flag, which
 * suppresses a later popup. Finally it restores shortcuts and invokes the registered listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Mothership;
using Steamworks;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Tasks.Unity;
using UnityEngine;

internal sealed class GameBootstrapper : IWaitForFrameworkInitialization
{
	/// <summary>
	/// Synchronized locks on this instance, so concurrent add and remove calls cannot overwrite
	/// each other's change to the delegate.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddInitializedListener(Action listener)
	{
		this.onInitialized = (Action)Delegate.Combine(this.onInitialized, listener);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveInitializedListener(Action listener)
	{
		this.onInitialized = (Action)Delegate.Remove(this.onInitialized, listener);
	}

	/// <summary>
	/// Only starts the coroutine; the sequence itself continues each time TaskRunner resumes it
	/// after a yield.
	/// </summary>
	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		TaskRunner.Instance.Run(this.InitializationRoutine(), false);
	}

	/// <summary>
	/// The dependencies below are filled through [Inject] setters and read only inside this class;
	/// all of them must be set before OnFrameworkInitialized starts the routine.
	/// </summary>
	[Inject]
	internal SalvageCrateScreenController SessionService
	{
		private get
		{
			return this.sessionService;
		}
		set
		{
			this.sessionService = value;
		}
	}

	[Inject]
	internal MachineServiceStarter SaveDataService
	{
		private get
		{
			return this.saveDataService;
		}
		set
		{
			this.saveDataService = value;
		}
	}

	[Inject]
	internal CrouchController ProgressService
	{
		private get
		{
			return this.progressService;
		}
		set
		{
			this.progressService = value;
		}
	}

	[Inject]
	internal LeanController EconomyService
	{
		private get
		{
			return this.economyService;
		}
		set
		{
			this.economyService = value;
		}
	}

	[Inject]
	internal GarageSlotPresenter BundleService
	{
		private get
		{
			return this.bundleService;
		}
		set
		{
			this.bundleService = value;
		}
	}

	[Inject]
	internal IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return this.gameObjectFactory;
		}
		set
		{
			this.gameObjectFactory = value;
		}
	}

	[Inject]
	internal ICursorMode CursorMode
	{
		private get
		{
			return this.cursorMode;
		}
		set
		{
			this.cursorMode = value;
		}
	}

	[Inject]
	internal GameStateStore ShortCutService
	{
		private get
		{
			return this.shortCutService;
		}
		set
		{
			this.shortCutService = value;
		}
	}

	[Inject]
	internal PlatoonInvitePresenter InputService
	{
		private get
		{
			return this.inputService;
		}
		set
		{
			this.inputService = value;
		}
	}

	[Inject]
	internal ReplaceErrorPopup LocalizationService
	{
		private get
		{
			return this.localizationService;
		}
		set
		{
			this.localizationService = value;
		}
	}

	[Inject]
	internal RateYourRobotController CameraService
	{
		private get
		{
			return this.cameraService;
		}
		set
		{
			this.cameraService = value;
		}
	}

	[Inject]
	internal ScoreKeeper WorldService
	{
		private get
		{
			return this.worldService;
		}
		set
		{
			this.worldService = value;
		}
	}

	[Inject]
	internal LevelUpScreenController AudioService
	{
		private get
		{
			return this.audioService;
		}
		set
		{
			this.audioService = value;
		}
	}

	[Inject]
	internal BundleAwardController BundleAwardController
	{
		private get
		{
			return this.bundleAwardController;
		}
		set
		{
			this.bundleAwardController = value;
		}
	}

	[Inject]
	internal FriendList GarageService
	{
		private get
		{
			return this.garageService;
		}
		set
		{
			this.garageService = value;
		}
	}

	[Inject]
	internal LeagueScreenComponent PlayerStatsService
	{
		private get
		{
			return this.playerStatsService;
		}
		set
		{
			this.playerStatsService = value;
		}
	}

	[Inject]
	internal ChatPresenterBase LevelService
	{
		private get
		{
			return this.levelService;
		}
		set
		{
			this.levelService = value;
		}
	}

	[Inject]
	internal IPlayerLevel PlayerLevel
	{
		private get
		{
			return this.playerLevel;
		}
		set
		{
			this.playerLevel = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory
	{
		private get
		{
			return this.serviceRequestFactory;
		}
		set
		{
			this.serviceRequestFactory = value;
		}
	}

	[Inject]
	internal EarningsClaimService TutorialService
	{
		private get
		{
			return this.tutorialService;
		}
		set
		{
			this.tutorialService = value;
		}
	}

	[Inject]
	internal PurchaseSyncTicker MatchService
	{
		private get
		{
			return this.matchService;
		}
		set
		{
			this.matchService = value;
		}
	}

	[Inject]
	internal EnemyWaveSystem GuiService
	{
		private get
		{
			return this.guiService;
		}
		set
		{
			this.guiService = value;
		}
	}

	[Inject]
	internal CubeConfig BundleLoader
	{
		private get
		{
			return this.bundleLoader;
		}
		set
		{
			this.bundleLoader = value;
		}
	}

	[Inject]
	internal IAchievements ConnectionService
	{
		private get
		{
			return this.connectionService;
		}
		set
		{
			this.connectionService = value;
		}
	}

	[Inject]
	internal IMissionService DispatchService
	{
		private get
		{
			return this.dispatchService;
		}
		set
		{
			this.dispatchService = value;
		}
	}

	[Inject]
	internal IDispatchWorldSwitching WorldSwitching
	{
		private get
		{
			return this.worldSwitching;
		}
		set
		{
			this.worldSwitching = value;
		}
	}

	[Inject]
	internal SessionLoader NetworkTicker
	{
		private get
		{
			return this.networkTicker;
		}
		set
		{
			this.networkTicker = value;
		}
	}

	private SerialTaskCollection CreateBundleRequest()
	{
		// Set before the request starts, so the routine's wait loop keeps waiting until one of the
		// answer callbacks clears it.
		this.isLoadingBundles = true;
		SerialTaskCollection serialTaskCollection = new SerialTaskCollection();
		// The request is keyed by the current user's Steam ID as a string; a success goes to
		// OnBundlesReceived and a failure goes to OnBundleRequestFailed.
		cdm cdm = this.ServiceRequestFactory.Create<cdm, string>(SteamUser.GetSteamID().ToString());
		cdm.SetAnswer(new ServiceAnswer<SceneParameters>(new Action<SceneParameters>(this.OnBundlesReceived), new Action<ServiceBehaviour>(this.OnBundleRequestFailed)));
		// Wrapped in a SerialTaskCollection so the routine can yield it as a single task.
		serialTaskCollection.Add(cdm as ITask);
		return serialTaskCollection;
	}

	private void LoadSessionData(Dictionary<string, object> data)
	{
		// Load receives the overlay callback and a completion callback that finishes the bundle
		// load and then shows the garage screen.
		this.NetworkTicker.Load(data, new Action(this.ShowLoadingOverlay), delegate
		{
			this.FinishBundleLoad(delegate
			{
				this.ShortCutService.ShowScreen(GuiScreens.Garage);
			});
		});
	}

	/// <summary>
	/// Refreshes cube counts, then loads garage slots, then saves the active slot and refreshes the
	/// view, with each step running inside the previous step's callback. onComplete runs before the
	/// flags change. Clearing isLoadingBundles releases the routine's wait loop, and setting
	/// bundlesAwarded skips the popup that follows a multiplayer session.
	/// </summary>
	private void FinishBundleLoad(Action onComplete)
	{
		// Builds the overlay again if OnBundlesReceived already hid it; the routine hides it once
		// all services report ready.
		this.ShowLoadingOverlay();
		this.TutorialService.LoadWithoutCache(null);
		this.GuiService.RefreshRemainingTime(true);
		this.BundleLoader.RefreshCubeCounts(delegate ()
		{
			this.BundleService.LoadGarageSlotsThen(delegate
			{
				this.BundleService.SaveActiveSlot();
				this.BundleService.RefreshGarageView();
				if (onComplete != null)
				{
					onComplete();
				}
				this.isLoadingBundles = false;
				this.bundlesAwarded = true;
			});
		});
	}

	/// <summary>
	/// Each inner while loop polls its condition once per frame through yield return null. The
	/// screens opened below are shown strictly one after another, and each is waited on until it
	/// reports inactive.
	/// </summary>
	private IEnumerator InitializationRoutine()
	{
		this.LevelService.SetVisible(false);
		this.ShortCutService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
		this.ShowLoadingOverlay();
		this.PlayerStatsService.RequestLeagueData();
		while (!this.PlayerStatsService.IsReady())
		{
			yield return null;
		}
		this.ConnectionService.Reload();
		// The slot is marked dirty while it is brought to an interactive state and saved, and the
		// mark is cleared once saving has finished.
		this.BundleService.SetSlotDirty(true);
		Utility.Console.LogWarning(StringResolver.ResolveString(1518535886));
		while (!this.BundleService.IsReadyForInteraction())
		{
			yield return null;
		}
		this.BundleService.SaveGarageSlot();
		Utility.Console.LogWarning(StringResolver.ResolveString(1518535855));
		while (this.BundleService.IsSaving())
		{
			yield return null;
		}
		this.BundleService.SetSlotDirty(false);
		// Without Steam no request is made and isLoadingBundles keeps its default of false, so the
		// next wait loop falls straight through.
		if (SteamSessionHub.GetSteamRetrieval().CanSteamBeUsed())
		{
			this.bundleRequestTasks = this.CreateBundleRequest();
			// Yielding the collection waits only for the request; the flag loop below also covers
			// the award dialog and the session load that can follow it.
			yield return this.bundleRequestTasks;
		}
		while (this.isLoadingBundles)
		{
			yield return null;
		}
		yield return this.SessionService.LoadCratesRoutine(new Action<ServiceBehaviour>(ErrorWindow.ShowServiceErrorWindow));
		yield return this.MatchService.RequestPurchases();
		this.AudioService.RequestLevelUpData();
		while (!this.AudioService.IsEnabled())
		{
			yield return null;
		}
		// Combined readiness check, polled every frame; the overlay is hidden only after it
		// passes.
		while (!this.AreServicesReady())
		{
			yield return null;
		}
		this.HideLoadingOverlay();
		while (this.SaveDataService.IsAwaitingAnswer())
		{
			yield return null;
		}
		if (this.SessionService.HasCurrentCrate())
		{
			this.SessionService.OpenScreen(0);
			Utility.Console.LogWarning(StringResolver.ResolveString(1518535794));
			while (this.SessionService.IsActive())
			{
				yield return null;
			}
		}
		Utility.Console.LogWarning(StringResolver.ResolveString(1518535733));
		// The result is passed on to GarageService.aexu below.
		bool flag = this.AudioService.TryShowLevelUp();
		Utility.Console.LogWarning(StringResolver.ResolveString(1518535710));
		while (this.AudioService.IsActive())
		{
			yield return null;
		}
		this.GarageService.aexu(flag);
		Utility.Console.LogWarning(StringResolver.ResolveString(1518536148));
		while (this.GarageService.aexv())
		{
			yield return null;
		}
		this.LevelService.SetVisible(true);
		if (this.ProgressService.HasPendingScreen())
		{
			this.ProgressService.ShowPendingScreen();
			Utility.Console.LogWarning(StringResolver.ResolveString(1518536104));
			while (this.ProgressService.IsActive())
			{
				yield return null;
			}
		}
		if (this.EconomyService.aaff())
		{
			this.EconomyService.ShowAwardedBadge();
			Utility.Console.LogWarning(StringResolver.ResolveString(1518536035));
			while (this.EconomyService.IsActive())
			{
				yield return null;
			}
		}
		// Shown only when returning from a multiplayer simulation and only when no bundles were
		// awarded during this run.
		if (this.WorldSwitching.SwitchingFrom == WorldSwitchMode.SimulationMP && !this.bundlesAwarded)
		{
			this.CameraService.ShowPopup();
			Utility.Console.LogWarning(StringResolver.ResolveString(1518535973));
			while (this.CameraService.IsPopupVisible())
			{
				yield return null;
			}
		}
		// Pending results are consumed one at a time: for each one, the inner loop retries
		// ConsumePendingResult every frame until it returns true, and then the outer loop checks
		// for more.
		while (this.WorldService.HasPendingResults())
		{
			Utility.Console.LogWarning(StringResolver.ResolveString(1518535944));
			while (!this.WorldService.ConsumePendingResult())
			{
				yield return null;
			}
		}
		Utility.Console.LogWarning(StringResolver.ResolveString(1518549713));
		this.ShortCutService.SetShortCutMode(ShortCutMode.AllShortCuts);
		this.InputService.Activate();
		this.LocalizationService.Activate();
		this.ShortCutService.ShowCurrentScreen();
		// Never null, because the field starts as an empty delegate that RemoveInitializedListener
		// cannot strip.
		this.onInitialized();
		// One-shot flag, cleared before ApplyPlayerLevel so a later run of the routine skips this
		// step.
		if (BootstrapFlags.acgp)
		{
			BootstrapFlags.acgp = false;
			this.ApplyPlayerLevel();
		}
		yield break;
	}

	private bool AreServicesReady()
	{
		// True only when all six services report ready; evaluation stops at the first one that is
		// not.
		return this.SessionService.HasDisplay() && this.PlayerStatsService.IsReady() && this.ProgressService.IsScreenReady() && this.EconomyService.aafb() && this.ConnectionService.IsLoaded() && this.DispatchService.IsCatalogLoaded();
	}

	private void ShowLoadingOverlay()
	{
		// A call made while an overlay already exists changes nothing, including the cursor mode
		// push.
		if (this.loadingOverlay != null)
		{
			return;
		}
		this.loadingOverlay = this.GameObjectFactory.Build(StringResolver.ResolveString(1518576713));
		this.loadingOverlay.name = StringResolver.ResolveString(1518549682);
		this.loadingOverlay.SetActive(true);
		this.CursorMode.PushFreeMode();
	}

	private void ApplyPlayerLevel()
	{
		MachineSetup.TrackPlayerLevel(this.PlayerLevel.GetPlayerLevel());
	}

	private void HideLoadingOverlay()
	{
		// Clearing the reference lets the next ShowLoadingOverlay build a fresh overlay.
		UnityEngine.Object.Destroy(this.loadingOverlay);
		this.loadingOverlay = null;
	}

	private void OnBundlesReceived(SceneParameters response)
	{
		// There are three outcomes. If values are present, the award dialog is shown and session
		// loading waits for its Submit click, with isLoadingBundles staying set in the meantime.
		// If only names are present, session data loads at once. If neither is present, the bundle
		// flow ends here.
		string[] array = response.GetValues();
		if (array.Length > 0)
		{
			// All values are joined with a resolved separator into one string for the dialog, so
			// two values become the first value, the separator and then the second value.
			string text = BoltUtils.Join<string>(array, StringResolver.ResolveString(1518549660));
			this.BundleAwardController.Bundles(text);
			this.HideLoadingOverlay();
			this.ShortCutService.ShowScreen(GuiScreens.BundleAwardDialog);
			this.BundleAwardController.Dialog.Submit.onClick.Add(new EventDelegate(delegate()
			{
				this.LoadSessionData(response.GetExtras());
			}));
		}
		else if (response.GetNames().Length > 0)
		{
			this.HideLoadingOverlay();
			this.LoadSessionData(response.GetExtras());
		}
		else
		{
			this.isLoadingBundles = false;
		}
	}

	private void OnBundleRequestFailed(ServiceBehaviour behaviour)
	{
		// Clearing the flag lets the routine continue without bundle data.
		this.isLoadingBundles = false;
	}

	private Action onInitialized = delegate()
	{
	};

	private GameObject loadingOverlay;

	private SerialTaskCollection bundleRequestTasks;

	private bool isLoadingBundles;

	private bool bundlesAwarded;

	private SalvageCrateScreenController sessionService;

	private MachineServiceStarter saveDataService;

	private CrouchController progressService;

	private LeanController economyService;

	private GarageSlotPresenter bundleService;

	private IGameObjectFactory gameObjectFactory;

	private ICursorMode cursorMode;

	private GameStateStore shortCutService;

	private PlatoonInvitePresenter inputService;

	private ReplaceErrorPopup localizationService;

	private RateYourRobotController cameraService;

	private ScoreKeeper worldService;

	private LevelUpScreenController audioService;

	private BundleAwardController bundleAwardController;

	private FriendList garageService;

	private LeagueScreenComponent playerStatsService;

	private ChatPresenterBase levelService;

	private IPlayerLevel playerLevel;

	private IServiceRequestFactory serviceRequestFactory;

	private EarningsClaimService tutorialService;

	private PurchaseSyncTicker matchService;

	private EnemyWaveSystem guiService;

	private CubeConfig bundleLoader;

	private IAchievements connectionService;

	private IMissionService dispatchService;

	private IDispatchWorldSwitching worldSwitching;

	private SessionLoader networkTicker;
}
