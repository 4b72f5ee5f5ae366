/*
 * Drives a level-up screen. RequestLevelUpData fetches data through a service request and, when
 * the data reports it is connected, runs a player progress command; TryShowLevelUp then sets the
 * level number on the widget and asks the screen store to show this screen. Opening shows a CPU
 * unlock view with the latest budget from the CPU listener, then starts a CPU tick animation.
 * Hiding takes more than one call: once ticking has finished, a call plays the hide animation, and
 * a later call hides the widget and resets the flags. SetWidget must be called before the screen
 * is shown.
 */
using Mothership;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class LevelUpScreenController : GuiScreenBase, IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ES.Legacy.IComponent
{
	[Inject]
	public Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory
	{
		private get
		{
			return serviceRequestFactory;
		}
		set
		{
			serviceRequestFactory = value;
		}
	}

	[Inject]
	public GameStateStore ScreenManager
	{
		private get
		{
			return screenManager;
		}
		set
		{
			screenManager = value;
		}
	}

	[Inject]
	public IUnlockedItemsData UnlockedItemsData
	{
		private get
		{
			return unlockedItemsData;
		}
		set
		{
			unlockedItemsData = value;
		}
	}

	[Inject]
	public Svelto.Factories.IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return gameObjectFactory;
		}
		set
		{
			gameObjectFactory = value;
		}
	}

	[Inject]
	public InfoDialogPresenter GameDataProvider
	{
		private get
		{
			return gameDataProvider;
		}
		set
		{
			gameDataProvider = value;
		}
	}

	[Inject]
	public UpdatePlayerProgressCommand LevelUpPresenter
	{
		private get
		{
			return levelUpPresenter;
		}
		set
		{
			levelUpPresenter = value;
		}
	}

	[Inject]
	public CpuBudgetSource ServiceEvents
	{
		private get
		{
			return serviceEvents;
		}
		set
		{
			serviceEvents = value;
		}
	}

	[Inject]
	public CommandBuilder ContextBuilder
	{
		private get
		{
			return contextBuilder;
		}
		set
		{
			contextBuilder = value;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public GuiScreens GetScreenType()
	{
        return GuiScreens.LevelUpScreen;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public TopBarStyle GetTopBarStyle()
	{
        return TopBarStyle.OffScreen;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ShortCutMode GetShortCutMode()
	{
        return ShortCutMode.AnyKeyClear;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool HasBackground()
	{
        return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool RequiresCursorUnlock()
	{
        return false;
	}

	public void EnableBackground( bool enable )
	{
	}

    /// <summary>
    /// Reads false while a level-up data request is in flight, and becomes true again whether the
    /// request succeeds or fails.
    /// </summary>
    public bool IsEnabled()
	{
        return isEnabled;
	}

    private void SetEnabled( bool value )
	{
        isEnabled = value;
	}

	public ScreenOpenResult GetOpenResult()
	{
		// Uses cpuBudget as last set by OnCpuChanged, which is zero if no change has been
		// reported, together with the Retries field of the stored data. The widget calls
		// OnCpuScreenShown once the view is shown.
		this.widget.ShowCPUOnlyUnlockedScreen( this.cpuBudget , this.levelUpData.Retries , new System.Action( OnCpuScreenShown ) );
		return default(ScreenOpenResult);
	}

	/// <summary>
	/// Returns true when the screen is not active or was hidden during this call; false means the
	/// hide is still pending.
	/// </summary>
	public bool Hide()
	{
		if (this.IsActive())
		{
            return HideScreen();
		}
        return true;
	}

	public bool IsActive()
	{
		if (this.widget == null)
		{
            return false;
		}
		return this.widget.IsActive();
	}

	public void SetWidget( Mothership.LevelUpMothershipWidget levelUpWidget )
	{
		this.widget = levelUpWidget;
	}

	/// <summary>
	/// Reads the data stored by OnLevelUpDataReceived, so RequestLevelUpData has to come first. The
	/// Ping field is shown as the level number.
	/// </summary>
	public bool TryShowLevelUp()
	{
		if (this.levelUpData.IsConnected)
		{
			this.widget.SetLevelNumber( this.levelUpData.Ping );
			this.ScreenManager.ShowScreen( GuiScreens.LevelUpScreen );
            return true;
		}
        return false;
	}

	/// <summary>
	/// Disables this controller until the answer arrives. Success stores the data, and failure
	/// shows the service error window.
	/// </summary>
	public void RequestLevelUpData()
	{
        SetEnabled(false);
        var request = this.ServiceRequestFactory.Create<global::LevelUpRequest>();
		request.SetAnswer( new Svelto.ServiceLayer.ServiceAnswer<global::LevelUpData2>(new System.Action<LevelUpData2>(OnLevelUpDataReceived), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(OnLevelUpDataFailed)) );
		((Svelto.ServiceLayer.IServiceRequest)request).Execute();
	}

	private void OnCpuChanged( uint cpu , uint maxCpu )
	{
		this.cpuBudget = cpu;
	}

	/// <summary>
	/// Drops the widget and unregisters the CPU listener that OnDependenciesInjected added.
	/// </summary>
	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.widget = null;
        this.ServiceEvents.RemoveCpuRangeListener( this.OnCpuChanged );
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
        this.ServiceEvents.AddCpuRangeListener( this.OnCpuChanged );
	}

	/// <summary>
	/// There are three cases. If readyToHide is set, the widget is hidden, both flags are cleared
	/// and the call returns true. If ticking is done but the screen is not yet ready, the hide
	/// animation plays and its completion sets readyToHide and shows the current screen. If ticking
	/// is still running, nothing happens. Example: the first Hide after ticking ends returns false;
	/// a Hide after the animation has completed returns true.
	/// </summary>
	private bool HideScreen()
	{
		if (this.readyToHide)
		{
			this.widget.Hide();
			this.readyToHide = false;
			this.cpuTickingDone = false;
            return true;
		}
		else
		{
			if (this.cpuTickingDone)
			{
                this.widget.PlayHideAimation(delegate
                {
                    this.readyToHide = true;
                    this.ScreenManager.ShowCurrentScreen();
                });
			}
		}
        return false;
	}

	/// <summary>
	/// cpuTicking marks the animation as running. cpuTickingDone, which HideScreen waits for, is
	/// set only by the widget's completion callback.
	/// </summary>
	private void OnCpuScreenShown()
	{
		this.cpuTicking = true;
		this.widget.StartCpuTicking( delegate
		{
			this.cpuTickingDone = true;
			this.cpuTicking = false;
		} );
	}

	/// <summary>
	/// Stores the data even when IsConnected is false, but runs the progress command, with Ping and
	/// Timeout, only when connected.
	/// </summary>
	private void OnLevelUpDataReceived( global::LevelUpData2 data )
	{
		this.levelUpData = data;
		if (this.levelUpData.IsConnected)
		{
			var progressionInput = new global::ProgressionInput(this.levelUpData.Ping,this.levelUpData.Timeout);
			this.ContextBuilder.Build<global::UpdatePlayerProgressCommand>().Inject(ref progressionInput).Execute();
		}
		this.SetEnabled(true);
	}

	private void OnLevelUpDataFailed( global::Svelto.ServiceLayer.ServiceBehaviour behaviour )
	{
        this.SetEnabled(true);
        global::ErrorWindow.ShowServiceErrorWindow(behaviour);
	}

	private Mothership.LevelUpMothershipWidget widget;

	private bool readyToHide;

	private bool cpuTickingDone;

	private bool cpuTicking;

	/// <summary>
	/// Latest cpu value from OnCpuChanged; the max value passed with it is ignored.
	/// </summary>
	private uint cpuBudget;

	private Svelto.ServiceLayer.IServiceRequestFactory serviceRequestFactory;

	private GameStateStore screenManager;

	private IUnlockedItemsData unlockedItemsData;

	private Svelto.Factories.IGameObjectFactory gameObjectFactory;

	private InfoDialogPresenter gameDataProvider;

	private UpdatePlayerProgressCommand levelUpPresenter;

	private CpuBudgetSource serviceEvents;

	private CommandBuilder contextBuilder;

    private bool isEnabled;

    private global::LevelUpData2 levelUpData;
}
