/// <summary>
/// GUI screen for the top bar. Fixed getters describe it as the TopBar screen, with the default
/// style, all shortcuts, cursor unlock and no background. Opening and hiding always succeed: they
/// show or hide topBar and then notify the shown or hidden listeners. SetStyle switches between a
/// separate build-mode bar and the regular bar's display styles.
/// </summary>
internal sealed class TopBarGuiScreen : global::GuiScreenBase, global::Svelto.ES.Legacy.IComponent
{
	public global::Mothership.TopBar topBar;

	public global::Mothership.TopBarBuildMode buildModeBar;

	/// <summary>
	/// Empty starting delegates let shown and hidden be invoked without null checks when no
	/// listener is attached.
	/// </summary>
	private global::System.Action shown = delegate { };

	private global::System.Action hidden = delegate { };

	/// <summary>
	/// Synchronized locks the instance for each add or remove, so concurrent listener changes are
	/// not lost.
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

	[global::System.Runtime.CompilerServices.SpecialName]
	public global::GuiScreens GetScreenType()
	{
		return global::GuiScreens.TopBar;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public global::TopBarStyle GetTopBarStyle()
	{
		return global::TopBarStyle.Default;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public global::ShortCutMode GetShortCutMode()
	{
		return global::ShortCutMode.AllShortCuts;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public bool RequiresCursorUnlock()
	{
		return true;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public bool HasBackground()
	{
		return false;
	}

	/// <summary>
	/// Does nothing here, which matches HasBackground returning false.
	/// </summary>
	public void EnableBackground(bool value)
	{
	}

	public global::ScreenOpenResult GetOpenResult()
	{
		// There is no condition to check, so listeners are notified and Shown is returned on every
		// call.
		this.topBar.Show();
		this.shown();
		return global::ScreenOpenResult.Shown;
	}

	public bool Hide()
	{
		this.topBar.Hide();
		this.hidden();
		return true;
	}

	public bool IsActive()
	{
		// A null topBar reports inactive instead of throwing.
		return !(this.topBar == null) && this.topBar.IsActive();
	}

	public void SetStyle(global::TopBarStyle style)
	{
		// BuildMode shows buildModeBar and leaves topBar's style unchanged. Any other style hides
		// buildModeBar and passes the style to topBar, so leaving build mode takes a call with a
		// different style.
		if (style == global::TopBarStyle.BuildMode)
		{
			this.buildModeBar.Show();
		}
		else
		{
			this.buildModeBar.Hide();
			this.topBar.SetDisplayStyle(style);
		}
	}
}
