/*
 * Drives the minimap ping mode from character input. While input axis 15 is positive, it opens the
 * map, frees the mouse and shows a ping cursor; when the axis drops, it restores all three. A
 * close timer is reset on each held input and counted down in Tick, which delays leaving the ping
 * context. Pinging is disabled when the local player's target is removed or the injected signal
 * fires, and re-enabled when a cube spawn names the local player. Components arrive through Add
 * and Remove, and the listeners are wired in OnDependenciesInjected.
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
using System;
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


internal sealed class MiniMapPingController : IDependencyInjectable, Svelto.ES.Legacy.IEngine, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
	void IDependencyInjectable.OnDependenciesInjected()
	{
		cubeEvents.AddSpawnedListener(new System.Action<CubeChangedData>(OnCubeChanged));
		// When the removed target is the local player, pinging is disabled and, if ping mode is
		// open, the same teardown as OnSignal runs.
		damageEvents.AddTargetRemovedListener(new System.Action<int>((int targetId) =>
		{
			if (targetId == targetRegistry.GetLocalTargetId())
			{
				pingAllowed = false;
				if (pingModeShown)
				{
					miniMapView.SetCanPing(false);
					mapMode.SwitchMode(MMode.HideMap);
					cursorModeService.PopFreeMode();
					UnityEngine.Cursor.SetCursor(miniMapView.GetDefaultMouseCursor(), UnityEngine.Vector2.zero, UnityEngine.CursorMode.Auto);
					pingModeShown = false;
				}
			}
			return;
		}
		));
		signal.AddListener(new System.Action<bool>(OnSignal));
	}

	[Inject]
	private ICursorMode cursorModeService
	{
		get
		{
			return cursorModeField;
		}
		set
		{
			cursorModeField = value;
		}
	}

	[Inject]
	private CubeEventsRegistry cubeEvents
	{
		get
		{
			return cubeEventsField;
		}
		set
		{
			cubeEventsField = value;
		}
	}

	[Inject]
	private CubeDamageEvents damageEvents
	{
		get
		{
			return damageEventsField;
		}
		set
		{
			damageEventsField = value;
		}
	}

	[Inject]
	private ITargetRegistry targetRegistry
	{
		get
		{
			return targetRegistryField;
		}
		set
		{
			targetRegistryField = value;
		}
	}

	[Inject]
	private BoolSignal signal
	{
		get
		{
			return signalField;
		}
		set
		{
			signalField = value;
		}
	}

	public System.Type[] AcceptedComponents()
	{
		// The entity system hands this engine only components of these three types through Add and
		// Remove.
		var t = new System.Type[3];
		t[0] = typeof (Simulation.IMiniMapViewComponent);
		t[1] = typeof (CharacterInputComponent3);
		t[2] = typeof (MapModeController);
		return t;
	}

	public void Add(Svelto.ES.Legacy.IComponent component)
	{
		if ((object) component is Simulation.IMiniMapViewComponent)
		{
			miniMapView = (object) component as Simulation.IMiniMapViewComponent;
			// Offset and half size are read once, when the view is added.
			pixelOffset = miniMapView.GetPixelOffset();
			scaledHalfMapSize = miniMapView.GetScaledHalfMapSize();
		}
		else if ((object) component is MapModeController)
		{
			mapMode = (object) component as MapModeController;
		}
		else if ((object) component is CharacterInputComponent3)
		{
			((object) component as CharacterInputComponent3).AddCharacterInputListener(new System.Action<InputCharacterData>(OnInput));
		}
	}

	public void Remove(Svelto.ES.Legacy.IComponent component)
	{
		if ((object) component is Simulation.IMiniMapViewComponent)
		{
			miniMapView = null;
		}
		else if ((object) component is MapModeController)
		{
			mapMode = null;
		}
		else if ((object) component is CharacterInputComponent3)
		{
			((object) component as CharacterInputComponent3).RemoveCharacterInputListener(new System.Action<InputCharacterData>(OnInput));
		}
	}

	public void Tick(float deltaTime)
	{
		if (closeTimer > 0f)
		{
			// The timer can end slightly below zero; HandleInput treats any value at or below zero
			// as run out.
			closeTimer -= deltaTime;
		}
	}

	private void OnInput(InputCharacterData input)
	{
		HandleInput(input);
	}

	private void HandleInput(InputCharacterData input)
	{
		// Index 15 of the input data is the ping axis, and any value above zero counts as held.
		float pingAxis = input.data[15];
		if (pingAllowed)
		{
			if (pingAxis > 0f)
			{
				// pingContextActive makes the sound and context switch happen once per press
				// rather than on every input.
				if (!pingContextActive)
				{
					SetPingContext(true);
					Fabric.EventManager.Instance.PostEvent(StringResolver.ResolveString(1518502827), Fabric.EventAction.PlaySound);
					pingContextActive = true;
				}
				if (!pingModeShown)
				{
					miniMapView.SetCanPing(true);
					mapMode.SwitchMode(MMode.ShowMap);
					cursorModeService.PushFreeMode();
					UnityEngine.Cursor.SetCursor(miniMapView.GetPingMouseCursor(), UnityEngine.Vector2.zero, UnityEngine.CursorMode.Auto);
					pingModeShown = true;
				}
				// Re-armed on each held input, so the countdown effectively starts only after
				// release.
				closeTimer = miniMapView.GetCloseTime();
			}
			else
			{
				// The context stays active until closeTimer runs out, but the map and cursor below
				// are restored as soon as the axis is released.
				if (pingContextActive && closeTimer <= 0f)
				{
					SetPingContext(false);
					Fabric.EventManager.Instance.PostEvent(StringResolver.ResolveString(1518502786), Fabric.EventAction.PlaySound);
					pingContextActive = false;
				}
				if (pingModeShown)
				{
					miniMapView.SetCanPing(false);
					mapMode.SwitchMode(MMode.HideMap);
					cursorModeService.PopFreeMode();
					UnityEngine.Cursor.SetCursor(miniMapView.GetDefaultMouseCursor(), UnityEngine.Vector2.zero, UnityEngine.CursorMode.Auto);
					pingModeShown = false;
				}
			}
		}
	}

	private void SetPingContext(bool active)
	{
		miniMapView.SetIsPingContextActive(active);
		// When the view reports the context active and the minimap unzoomed, the minimap is
		// toggled and wasZoomed is set false; if it was already zoomed, wasZoomed is set true. On
		// deactivation, the toggle runs back only when wasZoomed is false.
		if (!miniMapView.GetIsMinimapZoomed() && miniMapView.GetIsPingContextActive())
		{
			miniMapView.ToggleMinimap();
			wasZoomed = false;
		}
		else if (miniMapView.GetIsPingContextActive())
		{
			wasZoomed = true;
		}
		if (!wasZoomed && !miniMapView.GetIsPingContextActive())
		{
			miniMapView.ToggleMinimap();
		}
	}

	private void OnCubeChanged(CubeChangedData data)
	{
		// Only a spawn for the local player's target id re-enables pinging.
		if (data.playerTargetId == targetRegistry.GetLocalTargetId())
		{
			pingAllowed = true;
		}
	}

	private void OnSignal(bool value)
	{
		// The bool argument is ignored; any signal disables pinging.
		pingAllowed = false;
		if (pingModeShown)
		{
			miniMapView.SetCanPing(false);
			mapMode.SwitchMode(MMode.HideMap);
			cursorModeService.PopFreeMode();
			UnityEngine.Cursor.SetCursor(miniMapView.GetDefaultMouseCursor(), UnityEngine.Vector2.zero, UnityEngine.CursorMode.Auto);
			pingModeShown = false;
		}
	}

	private Simulation.IMiniMapViewComponent miniMapView;
	private MapModeController mapMode;
	private UnityEngine.Vector2 pixelOffset;
	private float closeTimer;
	private bool pingContextActive;
	private bool pingModeShown;
	private bool wasZoomed;
	private float scaledHalfMapSize;
	private ICursorMode cursorModeField;
	private CubeEventsRegistry cubeEventsField;
	private CubeDamageEvents damageEventsField;
	private ITargetRegistry targetRegistryField;
	private BoolSignal signalField;
	/// <summary>
	/// Starts true, so pinging is allowed before any spawn event arrives.
	/// </summary>
	private bool pingAllowed = true;
}
