/*
 * Loads a saved machine into the scene. LoadMachine first trims cubes beyond the allowed excess
 * per type, then runs a MachineLoadEnumerator on the TaskRunner to place the rest step by step.
 * Injection starts a colour palette request whose failure is only stored, then reported in
 * OnFrameworkInitialized, which also marks the loader initialized. Load and move listeners are
 * combined into delegates under a lock, and the loading screen blocks keyboard shortcuts while it
 * is up and restores the previous mode when it is removed.
 */
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

internal sealed partial class MachineLoader : IDependencyInjectable, IWaitForFrameworkInitialization
{
	private GameObject _loadingScreen;

	private ShortCutMode _previousShortCutMode;

	private ColorPaletteData _colorPalette;

	private Action<Vector3, Vector3> _onMoved;

	private ServiceBehaviour _colorPaletteError;

	private Action<uint> _onLoaded;

	private BadgeEventSource _machineCubes;

	private ICubeList _cubeList;

	private ICubeFactory _cubeFactory;

	private CubeConfig _cubeTypeConfig;

	private IGameObjectFactory _gameObjectFactory;

	private GameStateStore _gameState;

	private CommandBuilder _commands;

	private ParticleFactory _particles;

	private IServiceRequestFactory _serviceRequestFactory;

	/// <summary>
	/// Set only by OnFrameworkInitialized, after any stored palette error has been reported.
	/// </summary>
	private bool _isInitialized;

	public MachineLoader()
	{
		// Both delegates start with a no-op so they are not null before any listener is added.
		_onLoaded = IgnoreLoaded;
		_onMoved = (from, to) => { };
	}

	[Inject]
	internal BadgeEventSource MachineCubes
	{
		private get
		{
			return _machineCubes;
		}
		set
		{
			_machineCubes = value;
		}
	}

	[Inject]
	internal ICubeList CubeList
	{
		private get
		{
			return _cubeList;
		}
		set
		{
			_cubeList = value;
		}
	}

	[Inject]
	internal ICubeFactory CubeFactory
	{
		private get
		{
			return _cubeFactory;
		}
		set
		{
			_cubeFactory = value;
		}
	}

	[Inject]
	internal CubeConfig CubeTypeConfig
	{
		private get
		{
			return _cubeTypeConfig;
		}
		set
		{
			_cubeTypeConfig = value;
		}
	}

	[Inject]
	internal IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return _gameObjectFactory;
		}
		set
		{
			_gameObjectFactory = value;
		}
	}

	[Inject]
	internal GameStateStore GameState
	{
		private get
		{
			return _gameState;
		}
		set
		{
			_gameState = value;
		}
	}

	[Inject]
	internal CommandBuilder Commands
	{
		private get
		{
			return _commands;
		}
		set
		{
			_commands = value;
		}
	}

	[Inject]
	internal ParticleFactory Particles
	{
		private get
		{
			return _particles;
		}
		set
		{
			_particles = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory
	{
		private get
		{
			return _serviceRequestFactory;
		}
		set
		{
			_serviceRequestFactory = value;
		}
	}

	/// <summary>
	/// Synchronized locks on the instance, so concurrent add and remove calls don't lose each
	/// other's handlers.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddOnLoaded(Action<uint> handler)
	{
		_onLoaded = (Action<uint>)Delegate.Combine(_onLoaded, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveOnLoaded(Action<uint> handler)
	{
		_onLoaded = (Action<uint>)Delegate.Remove(_onLoaded, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddOnMoved(Action<Vector3, Vector3> handler)
	{
		_onMoved = (Action<Vector3, Vector3>)Delegate.Combine(_onMoved, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveOnMoved(Action<Vector3, Vector3> handler)
	{
		_onMoved = (Action<Vector3, Vector3>)Delegate.Remove(_onMoved, handler);
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		IColorPaletteRequest request = ServiceRequestFactory.Create<IColorPaletteRequest>();
		// A failure is only stored here; OnFrameworkInitialized reports it and then clears it.
		request.SetAnswer(new ServiceAnswer<ColorPaletteData>(OnColorPaletteLoaded, delegate(ServiceBehaviour behaviour)
		{
			_colorPaletteError = behaviour;
		}));
		request.Execute();
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		// Logs the service's own exception if there is one, else a generic one, then shows the
		// error window; initialization is marked done either way.
		if (_colorPaletteError != null)
		{
			if (_colorPaletteError.exceptionThrown != null)
			{
				Debug.LogException(_colorPaletteError.exceptionThrown);
			}
			else
			{
				Debug.LogException(new Exception(StringResolver.ResolveString(1518538912)));
			}
			ErrorWindow.ShowServiceErrorWindow(_colorPaletteError);
			_colorPaletteError = null;
		}
		SetInitialized(true);
	}

	private void SetInitialized(bool initialized)
	{
		_isInitialized = initialized;
	}

	public bool IsInitialized()
	{
		return _isInitialized;
	}

	public void LoadMachine(MachineModel machine, Action onComplete, uint callbackId)
	{
		// Trimming runs first so the enumerator only sees the cubes that remain.
		RemoveExcessCubes(machine);
		TaskRunner.Instance.Run(LoadCubes(machine.agjt(), MachineCubes, onComplete, callbackId), true);
	}

	private void RemoveExcessCubes(MachineModel machine)
	{
		MachinePlan cubes = machine.agjt();
		List<CubePlacement> cubesToRemove = new List<CubePlacement>();
		Dictionary<uint, uint> typeCount = new Dictionary<uint, uint>();
		// Walks the plan from the end, so the last listed cubes of a type are the ones removed.
		// Example: excess 2 and cubes of that type at indices 1, 4 and 7 removes 7 and 4 and keeps
		// 1. Types with an excess of zero are skipped.
		for (int num = cubes.ader() - 1; num >= 0; num--)
		{
			CubePlacement value = cubes[num];
			uint tci = value.tci;
			uint num2 = CubeTypeConfig.GetCubeExcess((CubeTypeID)tci);
			if (num2 <= 0)
			{
				continue;
			}
			if (!typeCount.ContainsKey(tci))
			{
				typeCount[tci] = 0u;
			}
			if (num2 > typeCount[tci])
			{
				typeCount[tci] = typeCount[tci] + 1;
				cubesToRemove.Add(value);
			}
		}
		// Removal runs after the scan so the indices read above stay valid; each removed cube also
		// gives back one reservation of its type.
		List<CubePlacement>.Enumerator enumerator = cubesToRemove.GetEnumerator();
		while (enumerator.MoveNext())
		{
			CubePlacement current = enumerator.Current;
			machine.agjt().adev(current);
			CubeTypeConfig.DecrementCubeReservation((CubeTypeID)current.tci);
		}
		// One warning covers all removed cubes, and its button calls OnExcessCubesAcknowledged.
		if (cubesToRemove.Count > 0)
		{
			ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518550594)), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518550565)), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518579344)), OnExcessCubesAcknowledged), null, true);
		}
	}

	private IEnumerator LoadCubes(MachinePlan machineData, BadgeEventSource cubeList, Action onComplete, uint callbackId)
	{
		// The enumerator gets the arguments twice, as working fields and as the Arg copies, plus a
		// reference back to this loader.
		MachineLoadEnumerator loadEnumerator = new MachineLoadEnumerator();
		loadEnumerator.machineData = machineData;
		loadEnumerator.cubeList = cubeList;
		loadEnumerator.callbackId = callbackId;
		loadEnumerator.onComplete = onComplete;
		loadEnumerator.machineDataArg = machineData;
		loadEnumerator.cubeListArg = cubeList;
		loadEnumerator.callbackIdArg = callbackId;
		loadEnumerator.onCompleteArg = onComplete;
		loadEnumerator.owner = this;
		return loadEnumerator;
	}

	private void ShowLoadingScreen()
	{
		// Does nothing if a screen already exists, so the saved shortcut mode is not overwritten
		// by the blocked mode set by an earlier call.
		if (!(_loadingScreen != null))
		{
			_previousShortCutMode = GameState.GetShortCutMode();
			GameState.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
			_loadingScreen = GameObjectFactory.Build(StringResolver.ResolveString(1518591048));
			_loadingScreen.name = StringResolver.ResolveString(1518550554);
			_loadingScreen.SetActive(true);
			_loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518551012));
		}
	}

	private void HideLoadingScreen()
	{
		// Restores the shortcut mode saved by ShowLoadingScreen. The field is not reset, but
		// Unity's overloaded null check treats the object as null once destruction takes effect.
		if (_loadingScreen != null)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)_loadingScreen);
			GameState.SetShortCutMode(_previousShortCutMode);
		}
	}

	private static void IgnoreLoaded(uint callbackId)
	{
	}

	private static void IgnoreMoved(Vector3 from, Vector3 to)
	{
	}

	private void OnColorPaletteLoaded(ColorPaletteData colorPalette)
	{
		_colorPalette = colorPalette;
	}

	private void OnExcessCubesAcknowledged()
	{
		Particles.abkq(null);
	}

	private sealed partial class MachineLoadEnumerator : IEnumerator<object>, IEnumerator, IDisposable
	{
		/// <summary>
		/// Carries the load between steps: state selects the step, current is the value last
		/// yielded, and the other fields keep the plan walk, the cube being built, its colliders
		/// and the completion callback.
		/// </summary>
		internal bool isDone;

		internal Bounds bounds;

		internal int index;

		internal MachinePlan machineData;

		internal FasterListEnumerator<CubePlacement> cubeEnumerator;

		internal CubePlacement currentCube;

		internal BadgeEventSource cubeList;

		internal uint loadId;

		internal CubeGroup cubeGroup;

		internal InventoryItem currentCubeType;

		internal GameObject cubeObject;

		internal Collider[] colliders;

		internal Collider[] nearbyColliders;

		internal int colliderIndex;

		internal Collider currentCollider;

		internal uint callbackId;

		internal Action onComplete;

		internal int state;

		internal object current;

		internal MachinePlan machineDataArg;

		internal BadgeEventSource cubeListArg;

		internal uint callbackIdArg;

		internal Action onCompleteArg;

		internal MachineLoader owner;

		object IEnumerator<object>.Current
		{
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return current;
			}
		}

		public void Dispose()
		{
			// Marks the enumerator finished with -1; the cube enumerator is disposed only if state
			// was 1 when Dispose was called.
			int previousState = state;
			state = -1;
			if (previousState == 1)
			{
				((IDisposable)cubeEnumerator).Dispose();
			}
		}

		public void Reset()
		{
			// Restarting is not supported; call LoadCubes again to get a fresh enumerator.
			throw new NotSupportedException();
		}
	}
}
