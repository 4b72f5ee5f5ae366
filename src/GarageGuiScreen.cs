/// <summary>
/// Exposes the garage as a GUI screen. Fixed getters describe it as the Garage screen, with a
/// full-screen top bar, GUI-only shortcuts, a background and no cursor unlock. Opening, hiding,
/// background toggling and the activity check are passed to the injected GarageSlotPresenter. Shown
/// and hidden listeners run only when the presenter reports that the screen actually opened or was
/// left.
/// </summary>
internal sealed class GarageGuiScreen : global::GuiScreenBase, global::Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Both events start with an empty delegate, so they can be invoked without a null check, even
	/// when no listener is added or all added listeners have been removed.
	/// </summary>
	private global::System.Action shown = delegate { };

	private global::System.Action hidden = delegate { };

	private global::GarageSlotPresenter screenController;

	/// <summary>
	/// Synchronized locks the instance for each add or remove, so concurrent calls do not overwrite
	/// each other's changes to the combined delegate.
	/// </summary>
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddShownListener(global::System.Action buttonId)
	{
		this.shown = (global::System.Action)global::System.Delegate.Combine(this.shown, buttonId);
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveShownListener(global::System.Action buttonId)
	{
		this.shown = (global::System.Action)global::System.Delegate.Remove(this.shown, buttonId);
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddHiddenListener(global::System.Action buttonId)
	{
		this.hidden = (global::System.Action)global::System.Delegate.Combine(this.hidden, buttonId);
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveHiddenListener(global::System.Action buttonId)
	{
		this.hidden = (global::System.Action)global::System.Delegate.Remove(this.hidden, buttonId);
	}

	[global::Svelto.IoC.Inject]
	internal global::GarageSlotPresenter ScreenController
	{
		private get
		{
			return this.screenController;
		}
		set
		{
			this.screenController = value;
		}
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public global::GuiScreens GetScreenType()
	{
		return global::GuiScreens.Garage;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public global::TopBarStyle GetTopBarStyle()
	{
		return global::TopBarStyle.FullScreenInterface;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public global::ShortCutMode GetShortCutMode()
	{
		return global::ShortCutMode.OnlyGUINoSwitching;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public bool RequiresCursorUnlock()
	{
		return false;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public bool HasBackground()
	{
		return true;
	}

	public void EnableBackground(bool value)
	{
		this.ScreenController.SetGarageActive(value);
	}

	public global::ScreenOpenResult GetOpenResult()
	{
		global::ScreenOpenResult screenShow = this.ScreenController.ActivateGarageSlot();
		// Only the Shown result notifies listeners; any other result is returned without calling
		// them.
		if (screenShow == global::ScreenOpenResult.Shown)
		{
			this.shown();
		}
		return screenShow;
	}

	public bool Hide()
	{
		// When TryLeaveGarageSlot returns false, the screen stays open and hidden listeners are
		// not called.
		bool flag = this.ScreenController.TryLeaveGarageSlot();
		if (flag)
		{
			this.hidden();
		}
		return flag;
	}

	public bool IsActive()
	{
		// A null presenter, for example before injection, makes the screen report inactive instead
		// of throwing.
		return !(this.ScreenController == null) && this.ScreenController.IsGarageActive();
	}
}
