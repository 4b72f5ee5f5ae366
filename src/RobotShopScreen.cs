/*
 * Screen descriptor for the robot shop. It returns fixed values for screen type, top bar style,
 * shortcut mode and cursor unlock, and forwards showing, hiding, background and visibility to the
 * injected PauseService.
 */
using System;
using System.Runtime.CompilerServices;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class RobotShopScreen : GuiScreenBase, IComponent
{
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddCloseListener(Action listener)
	{
		this.closeListeners = (Action)Delegate.Combine(this.closeListeners, listener);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveCloseListener(Action listener)
	{
		this.closeListeners = (Action)Delegate.Remove(this.closeListeners, listener);
	}

	[Inject]
	internal IUiRouter PauseService { private get; set; }

	public GuiScreens GetScreenType()
	{
		return GuiScreens.RobotShop;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.FullScreenInterface;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyGUINoSwitching;
	}

	public bool HasBackground()
	{
		return false;
	}

	public bool RequiresCursorUnlock()
	{
		return true;
	}

	public void EnableBackground(bool enable)
	{
		this.PauseService.SetRoboshopActive(enable);
	}

	public ScreenOpenResult GetOpenResult()
	{
		// Listeners added through AddCloseListener fire only when the service reports Opened; the
		// field starts as an empty delegate, so this call never hits null.
		ScreenOpenResult result = this.PauseService.ShowRoboShop();
		if (result == ScreenOpenResult.Opened)
		{
			this.closeListeners();
		}
		return result;
	}

	public bool Hide()
	{
		bool result = this.PauseService.HideRoboShop();
		return result;
	}

	public bool IsActive()
	{
		// Returns false until PauseService has been injected.
		return !(this.PauseService == null) && this.PauseService.IsRoboShopVisible();
	}

	private Action closeListeners = delegate()
	{
	};
}
