/*
 * Adapts a MothershipPropToggle view to the screen manager's screen contract as the BuildMode
 * screen. It fixes the top bar off screen, uses build shortcuts, keeps the cursor locked and
 * reports a background, which toggles the mothership.
 */
using UnityEngine;

internal sealed class BuildModeScreen : global::GuiScreenBase, global::Svelto.ES.Legacy.IComponent
{
	[global::Svelto.IoC.Inject]
	internal global::MothershipPropToggle ScreenView
	{
		private get
		{
			return this.screenView;
		}
		set
		{
			this.screenView = value;
		}
	}

	public global::GuiScreens GetScreenType()
	{
		return global::GuiScreens.BuildMode;
	}

	public global::TopBarStyle GetTopBarStyle()
	{
		return global::TopBarStyle.OffScreen;
	}

	public global::ShortCutMode GetShortCutMode()
	{
		return global::ShortCutMode.BuildShortCuts;
	}

	public bool RequiresCursorUnlock()
	{
		return false;
	}

	public bool HasBackground()
	{
		return true;
	}

	public void EnableBackground(bool isEnable)
	{
		this.ScreenView.SetMothershipActive(isEnable);
	}

	public global::ScreenOpenResult GetOpenResult()
	{
		global::ScreenOpenResult openResult = this.ScreenView.Activate();
		return openResult;
	}

	public bool Hide()
	{
		return this.ScreenView.Deactivate();
	}

	public bool IsActive()
	{
		// A missing view reports inactive instead of throwing.
		return !(this.ScreenView == null) && this.ScreenView.IsActive();
	}

	private global::MothershipPropToggle screenView;
}
