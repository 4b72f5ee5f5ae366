/*
 * Keeps a registry of GUI screens keyed by screen type and routes every show, hide and toggle
 * request through ApplyScreenInput. It tracks the current screen and a base screen that the UI
 * falls back to. Showing a screen hides the others and sets the base background, top bar style,
 * shortcut mode, cursor unlock and cursor mode, then plays a sound. Hiding restores defaults and,
 * when a top bar presenter exists, shows the base screen again. RegisterScreens must run before
 * inputs arrive, since most lookups index the dictionary directly.
 */
using System;
using System.Collections.Generic;

internal sealed class GuiScreenManager : global::GuiControllerBase, global::GameStateStore, global::IDependencyInjectable, global::IGuiNavigator
{
	public event global::System.Action ScreenChanged
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		add
		{
			this.screenChanged += value;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		remove
		{
			this.screenChanged -= value;
		}
	}

	public event global::System.Action<global::GuiScreens> ScreenRequestRejected
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		add
		{
			this.screenRequestRejected += value;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		remove
		{
			this.screenRequestRejected -= value;
		}
	}

	void global::IDependencyInjectable.OnDependenciesInjected()
	{
		// The handler unsubscribes itself after its first call, so only the first world switch
		// sets the starting screens.
		this.WorldSwitchDispatcher.OnWorldJustSwitched += this.HandleWorldJustSwitched;
	}

	[global::Svelto.IoC.Inject]
	public global::CursorLockService UiCursorService
	{
		private get
		{
			return this.uiCursorService;
		}
		set
		{
			this.uiCursorService = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::TopBarGuiScreen TopBarPresenter
	{
		private get
		{
			return this.topBarPresenter;
		}
		set
		{
			this.topBarPresenter = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::ICursorMode ModeController
	{
		private get
		{
			return this.modeController;
		}
		set
		{
			this.modeController = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::GameStateProvider GameStateService
	{
		private get
		{
			return this.gameStateService;
		}
		set
		{
			this.gameStateService = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::IDispatchWorldSwitching WorldSwitchDispatcher
	{
		private get
		{
			return this.worldSwitchDispatcher;
		}
		set
		{
			this.worldSwitchDispatcher = value;
		}
	}

	private void HandleWorldJustSwitched(global::WorldSwitchMode mode)
	{
		// A switch into BuildMode sets both current and base screen to BuildMode; any other mode
		// sets both to PlayerHUD.
		this.currentScreen = ((mode != global::WorldSwitchMode.BuildMode) ? global::GuiScreens.PlayerHUD : global::GuiScreens.BuildMode);
		this.baseScreen = this.currentScreen;
		this.WorldSwitchDispatcher.OnWorldJustSwitched -= this.HandleWorldJustSwitched;
	}

	public void ShowCurrentScreen()
	{
		this.ApplyScreenInput(this.baseScreen, global::GuiInputType.Show);
	}

	public void RegisterScreens(global::GuiScreenBase[] screensToRegister)
	{
		for (int i = 0; i < screensToRegister.Length; i++)
		{
			global::GuiScreenBase screen = screensToRegister[i];
			// Dictionary.Add throws on a duplicate key, so each screen type can be registered only
			// once.
			this.screens.Add(screen.GetScreenType(), screen);
		}
	}

	public void ApplyShortCutForCurrentScreen()
	{
		// The current screen may not be registered, for example PlayerHUD after a world switch, so
		// the shortcut mode is left unchanged in that case.
		if (this.screens.ContainsKey(this.currentScreen))
		{
			this.shortCutMode = this.screens[this.currentScreen].GetShortCutMode();
		}
	}

	public void SetShortCutMode(global::ShortCutMode mode)
	{
		this.shortCutMode = mode;
	}

	public global::ShortCutMode GetShortCutMode()
	{
		return this.shortCutMode;
	}

	public bool CanTogglePauseMenu()
	{
		global::GuiScreens currentScreen = this.GetCurrentScreen();
		// The pause menu can be toggled only while the base is BuildMode and the pause menu is not
		// already current.
		return this.IsBaseScreenBuildMode() && currentScreen != global::GuiScreens.PauseMenu;
	}

	public bool IsBuildInteractionAllowed()
	{
		// Free cursor mode always allows interaction. Otherwise, under aim lock only the TopBar
		// counts as the current screen, and without it only BuildMode does.
		return this.ModeController.currentMode == global::Mode.Free || (global::GameModeProvider.IsAimLocked() ? (this.GetCurrentScreen() == global::GuiScreens.TopBar) : (this.GetCurrentScreen() == global::GuiScreens.BuildMode));
	}

	public void ShowScreen(global::GuiScreens screen)
	{
		this.ApplyScreenInput(screen, global::GuiInputType.Show);
	}

	public void ToggleScreen(global::GuiScreens screen)
	{
		this.ApplyScreenInput(screen, global::GuiInputType.Toggle);
	}

	public void ToggleCurrentScreen()
	{
		this.ApplyScreenInput(this.GetCurrentScreen(), global::GuiInputType.Toggle);
	}

	public void HideCurrentScreen()
	{
		this.ApplyScreenInput(this.GetCurrentScreen(), global::GuiInputType.Hide);
	}

	public global::GuiScreenBase GetScreenController(global::GuiScreens screen)
	{
		// Throws KeyNotFoundException for a screen type that was never registered.
		return this.screens[screen];
	}

	public void ToggleScreenForBuildTool(global::GuiScreens screen)
	{
		// While painting from a BuildMode base, a BuildMode toggle opens the PaintColorSelector
		// instead.
		if (screen == global::GuiScreens.BuildMode && this.GameStateService.GetBuildTool() == global::GameStateProvider.BuildTool.Paint && this.IsBaseScreenBuildMode())
		{
			screen = global::GuiScreens.PaintColorSelector;
		}
		this.ApplyScreenInput(screen, global::GuiInputType.Toggle);
	}

	public void HandleBackInput()
	{
		// Back input on BuildMode or Garage opens the pause menu; on any other screen it hides the
		// current one.
		if (this.IsPauseExemptScreen(this.GetCurrentScreen()))
		{
			this.ApplyScreenInput(global::GuiScreens.PauseMenu, global::GuiInputType.Show);
			return;
		}
		this.HideCurrentScreen();
	}

	public global::GuiScreens GetCurrentScreen()
	{
		return this.currentScreen;
	}

	public string GetBaseScreenName()
	{
		return this.baseScreen.ToString();
	}

	public bool IsBaseScreenBuildMode()
	{
		return this.baseScreen == global::GuiScreens.BuildMode;
	}

	public bool IsBaseScreenGarage()
	{
		return this.baseScreen == global::GuiScreens.Garage;
	}

	public bool IsBuildOrPlanetDialogue()
	{
		return this.GetCurrentScreen() == global::GuiScreens.BuildMode || this.GetCurrentScreen() == global::GuiScreens.EnterPlanetDialogue;
	}

	public void SetSkipTopBarRestore(bool skip)
	{
		this.skipTopBarRestore = skip;
	}

	public bool IsPauseExemptScreen(global::GuiScreens screen)
	{
		// True only for BuildMode and Garage, the screens that become the base when shown.
		for (int i = 0; i < this.baseScreens.Length; i++)
		{
			if (this.baseScreens[i] == screen)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsAtBaseScreen()
	{
		return this.baseScreen == this.currentScreen;
	}

	public void ApplyScreenInput(global::GuiScreens screen, global::GuiInputType inputType)
	{
		// While input is blocked, requests are dropped and no events are raised.
		if (this.inputBlocked)
		{
			return;
		}
		bool changed = false;
		switch (inputType)
		{
		case global::GuiInputType.Show:
			changed = this.ShowScreenInternal(screen);
			break;
		case global::GuiInputType.Hide:
			changed = this.HideScreenInternal();
			break;
		case global::GuiInputType.Toggle:
			// An active target is toggled by hiding all active screens, not only the target; an
			// inactive one is shown.
			if (this.screens[screen].IsActive())
			{
				changed = this.HideScreenInternal();
			}
			else
			{
				changed = this.ShowScreenInternal(screen);
			}
			break;
		}
		if (changed)
		{
			global::SafeEvent.SafeRaise(this.screenChanged);
		}
	}

	private void SetCursorMode(global::Mode mode)
	{
		// Does nothing when already in the requested mode, so repeated calls push or pop only once
		// per change.
		if (mode == this.ModeController.currentMode)
		{
			return;
		}
		if (mode == global::Mode.Free)
		{
			this.ModeController.PushFreeMode();
		}
		else
		{
			this.ModeController.PopFreeMode();
		}
	}

	private bool HideActiveScreens()
	{
		bool result = false;
		// Stops at the first screen whose Hide returns false and reports false, leaving later
		// screens as they are. It reports true only if at least one screen was hidden and none
		// refused.
		foreach (global::System.Collections.Generic.KeyValuePair<global::GuiScreens, global::GuiScreenBase> keyValuePair in this.screens)
		{
			if (keyValuePair.Value.IsActive())
			{
				if (!keyValuePair.Value.Hide())
				{
					return false;
				}
				result = true;
			}
		}
		return result;
	}

	private void ForceHideActiveScreens()
	{
		// Unlike HideActiveScreens, this ignores Hide's result and keeps going.
		foreach (global::System.Collections.Generic.KeyValuePair<global::GuiScreens, global::GuiScreenBase> keyValuePair in this.screens)
		{
			if (keyValuePair.Value.IsActive())
			{
				keyValuePair.Value.Hide();
			}
		}
	}

	private bool ShowScreenInternal(global::GuiScreens screen)
	{
		// Showing an already active screen counts as no change.
		if (this.screens[screen].IsActive())
		{
			return false;
		}
		// Chat and GenericPopUp overlay the current UI without hiding other screens or touching
		// the background.
		if (screen != global::GuiScreens.Chat && screen != global::GuiScreens.GenericPopUp)
		{
			this.ForceHideActiveScreens();
			// A screen with its own background turns off the base screen's background; otherwise
			// the base background is switched back on if the base is registered.
			if (this.screens[screen].HasBackground())
			{
				this.screens[this.baseScreen].EnableBackground(false);
			}
			else if (this.screens.ContainsKey(this.baseScreen))
			{
				this.screens[this.baseScreen].EnableBackground(true);
			}
		}
		global::ScreenOpenResult openResult;
		// Only a Show result commits the new screen state.
		if ((openResult = this.screens[screen].GetOpenResult()) == global::ScreenOpenResult.Show)
		{
			if (this.IsPauseExemptScreen(screen))
			{
				// Showing BuildMode or Garage makes it the new base screen.
				this.baseScreen = screen;
			}
			this.currentScreen = screen;
			if (this.TopBarPresenter != null)
			{
				this.TopBarPresenter.SetStyle(this.screens[screen].GetTopBarStyle());
			}
			this.SetShortCutMode(this.screens[screen].GetShortCutMode());
			this.UiCursorService.SetCursorUnlocked(this.screens[screen].RequiresCursorUnlock());
			// The cursor goes into Free mode only for BuildMode and into Lock mode for every other
			// screen.
			this.SetCursorMode((screen != global::GuiScreens.BuildMode) ? global::Mode.Lock : global::Mode.Free);
			global::Fabric.EventManager.Instance.PostEvent(global::AudioFabricEvent.Name(global::AudioFabricGameEvents.UIMenuOpen), global::Fabric.EventAction.PlaySound);
			return true;
		}
		// Any other open result raises ScreenRequestRejected; a Toggle result also hides the
		// current screen.
		this.screenRequestRejected(screen);
		if (openResult == global::ScreenOpenResult.Toggle)
		{
			this.HideCurrentScreen();
		}
		return false;
	}

	private bool HideScreenInternal()
	{
		// When nothing was hidden or a screen refused, only the cursor mode is reset to suit the
		// base screen.
		if (!this.HideActiveScreens())
		{
			this.SetCursorMode((this.baseScreen != global::GuiScreens.BuildMode) ? global::Mode.Lock : global::Mode.Free);
			return false;
		}
		if (this.TopBarPresenter != null)
		{
			// The skip flag lasts for one hide: it is cleared here and leaves the top bar style
			// unchanged this time.
			if (this.skipTopBarRestore)
			{
				this.skipTopBarRestore = false;
			}
			else
			{
				this.TopBarPresenter.SetStyle(global::TopBarStyle.OffScreen);
			}
		}
		else
		{
			this.SetCursorMode(global::Mode.Lock);
		}
		this.SetShortCutMode(global::ShortCutMode.AllShortCuts);
		this.UiCursorService.SetCursorUnlocked(false);
		global::Fabric.EventManager.Instance.PostEvent(global::AudioFabricEvent.Name(global::AudioFabricGameEvents.UIMenuClosed), global::Fabric.EventAction.PlaySound);
		if (this.TopBarPresenter != null)
		{
			// This nested call raises ScreenChanged itself if the base screen shows, so returning
			// false keeps the outer call from raising it again.
			this.ApplyScreenInput(this.baseScreen, global::GuiInputType.Show);
			return false;
		}
		return true;
	}

	private readonly global::GuiScreens[] baseScreens = new global::GuiScreens[]
	{
		global::GuiScreens.BuildMode,
		global::GuiScreens.Garage
	};

	private global::System.Collections.Generic.Dictionary<global::GuiScreens, global::GuiScreenBase> screens = new global::System.Collections.Generic.Dictionary<global::GuiScreens, global::GuiScreenBase>();

	private bool skipTopBarRestore;

	private global::ShortCutMode shortCutMode;

	private bool inputBlocked;

	private global::GuiScreens currentScreen;

	/// <summary>
	/// Starts as Garage until the first world switch sets it.
	/// </summary>
	private global::GuiScreens baseScreen = global::GuiScreens.Garage;

	/// <summary>
	/// Both event fields start as empty delegates, so they can be invoked directly without a null
	/// check.
	/// </summary>
	private global::System.Action screenChanged = delegate()
	{
	};

	private global::System.Action<global::GuiScreens> screenRequestRejected = delegate(global::GuiScreens screen)
	{
	};

	private global::CursorLockService uiCursorService;

	private global::TopBarGuiScreen topBarPresenter;

	private global::ICursorMode modeController;

	private global::GameStateProvider gameStateService;

	private global::IDispatchWorldSwitching worldSwitchDispatcher;
}
