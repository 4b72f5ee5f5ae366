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

	public GuiScreens GetScreen()
	{
		return GuiScreens.RobotShop;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.FullScreenInterface;
	}

	public ShortCutMode __ne473eb6384a8413cef6cade9()
	{
		return ShortCutMode.OnlyGUINoSwitching;
	}

	public bool ShowsTopBar()
	{
		return false;
	}

	public bool AllowsBackButton()
	{
		return true;
	}

	public void EnableBackground(bool enable)
	{
		this.PauseService.__na5e8c63d1f7e5db0e090d591(enable);
	}

	public ScreenOpenResult RunCompletion()
	{
		ScreenOpenResult result = this.PauseService.__n1512a9f0fcfe92a4c940b5d1();
		if (result == ScreenOpenResult.Opened)
		{
			this.closeListeners();
		}
		return result;
	}

	public bool Hide()
	{
		bool result = this.PauseService.__n6ea4bb7eed6d6e34a68e633b();
		return result;
	}

	public bool IsActive()
	{
		return !(this.PauseService == null) && this.PauseService.__n6451c425cb9238b7b650ca50();
	}

	private Action closeListeners = delegate()
	{
	};
}
