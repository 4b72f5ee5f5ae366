/*
 * Screen entry for the paint color selector. It opens and hides by switching the injected
 * PanelController's visibility. The top bar style and shortcut mode depend on whether
 * GameStateStore reports the base screen in build mode. Navigation and Panel must be injected
 * before use; only IsActive checks for a missing panel.
 */
#pragma warning disable 109

using Utility;
using UnityEngine.EventSystems;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;
using UnityEngine.UI.StandaloneInput;
using UnityEngine.UI;
using Svelto.ServiceLayer;
using Svelto.ES.Legacy;
using Svelto.DataStructures;
using Simulation;
using Bolt;
using RPC;
using UnityEngine;
using BoltInternal;
using Svelto.Tasks;
using Fabric;
using Svelto.Observer;
using Svelto.Command;
using Svelto.Context;
using ExitGames.Client.Photon.LoadBalancing;
using Svelto.Command.Dispatcher;
using Svelto.ES;
using System.Runtime.Serialization.Formatters.Binary;
using Svelto.Tasks.Internal;
using Svelto.IoC;


internal sealed class PaintColorScreen : GuiScreenBase, Svelto.ES.Legacy.IComponent
{
	[Inject]
	public GameStateStore Navigation
	{
		private get
		{
			return navigation;
		}
		set
		{
			navigation = value;
		}
	}

	[Inject]
	public PanelController Panel
	{
		private get
		{
			return panel;
		}
		set
		{
			panel = value;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public GuiScreens GetScreenType()
	{
		return GuiScreens.PaintColorSelector;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public TopBarStyle GetTopBarStyle()
	{
		int style;
		// Build mode gives 1 and any other state gives 2, cast to TopBarStyle.
		if (Navigation.IsBaseScreenBuildMode())
		{
			style = 1;
		}
		else
		{
			style = 2;
		}
		return (TopBarStyle) style;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ShortCutMode GetShortCutMode()
	{
		int mode;
		// Build mode gives 5 and any other state gives 2, cast to ShortCutMode.
		if (Navigation.IsBaseScreenBuildMode())
		{
			mode = 5;
		}
		else
		{
			mode = 2;
		}
		return (ShortCutMode) mode;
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

	/// <summary>
	/// Does nothing, and HasBackground still returns true whatever is passed here.
	/// </summary>
	public void EnableBackground(bool enable)
	{
	}

	public ScreenOpenResult GetOpenResult()
	{
		// Querying the open result also shows the panel as a side effect; the result is always
		// ScreenOpenResult value 0.
		Panel.SetPanelVisible(true);
		return (ScreenOpenResult) 0;
	}

	public bool Hide()
	{
		Panel.SetPanelVisible(false);
		// The hide is always reported as accepted.
		return true;
	}

	public bool IsActive()
	{
		if (Panel == null)
		{
			return false;
		}
		return Panel.IsPanelVisible();
	}

	public void OpenBuildMode()
	{
		// Leaving this screen goes through navigation to the build mode screen.
		Navigation.ShowScreen(GuiScreens.BuildMode);
	}

	private GameStateStore navigation;
	private PanelController panel;
}
