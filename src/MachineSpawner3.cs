/*
 * Builds one machine per roster entry once the framework is initialized, and lets other code look
 * them up by player name or owner index. The startup coroutine waits for PlayerRosterService to
 * report loaded, then spawns one machine per frame, invoking the per-machine callbacks after each
 * and the all-loaded callbacks once the loop ends. Each machine is built through IMachineBuilder
 * as local or remote, depending on whether its player name matches the logged-in username. It is
 * then deactivated and stored in both _machinesByName and _machines, and remote machines also get
 * a weapon raycast and a coroutine that adds visibility components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed partial class MachineSpawner3 : IWaitForFrameworkInitialization
{
	private Dictionary<string, MachineContext> _machinesByName = new Dictionary<string, MachineContext>();
	private Dictionary<string, MachineContext> _optionalMachines = new Dictionary<string, MachineContext>();
	private List<MachineContext> _machines = new List<MachineContext>();
	/// <summary>
	/// Both callback fields start as empty delegates, so they can be invoked without a null check.
	/// </summary>
	private Action _onAllMachinesLoaded = delegate { };
	private Action _onMachineLoaded = delegate { };

	/// <summary>
	/// Synchronized locks the instance, so concurrent registration and removal cannot lose a
	/// callback.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddAllMachinesLoadedCallback(Action callback)
	{
		_onAllMachinesLoaded += callback;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveAllMachinesLoadedCallback(Action callback)
	{
		_onAllMachinesLoaded -= callback;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddMachineLoadedCallback(Action callback)
	{
		_onMachineLoaded += callback;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveMachineLoadedCallback(Action callback)
	{
		_onMachineLoaded -= callback;
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		TaskRunner.Instance.Run(SpawnMachines(), true);
	}

	[Inject]
	public IServiceRequestFactory ServiceRequests { protected get; set; }

	[Inject]
	public IMachineBuilder MachineBuilder { protected get; set; }

	[Inject]
	public CubePrefabResolver ResourceLoader { protected get; set; }

	[Inject]
	public IMonoBehaviourFactory MonoBehaviourFactory { protected get; set; }

	[Inject]
	public VisibleOnScreenManager ScreenVisibility { protected get; set; }

	[Inject]
	public PlayerRosterService MachineDataProvider { protected get; set; }

	[Inject]
	public CameraAngleTracker ControlsController { protected get; set; }

	public MachineContext GetMachine(string playerName)
	{
		// Throws KeyNotFoundException for a name that was not spawned.
		return _machinesByName[playerName];
	}

	public MachineContext TryGetOptionalMachine(string playerName)
	{
		if (!_optionalMachines.ContainsKey(playerName))
		{
			return null;
		}
		return _optionalMachines[playerName];
	}

	/// <summary>
	/// Linear scan that returns the first machine with that owner index, or null if none matches.
	/// </summary>
	public MachineContext GetMachine(int ownerIndex)
	{
		for (int i = 0; i < _machines.Count; i++)
		{
			if (_machines[i].ownerIndex == ownerIndex)
			{
				return _machines[i];
			}
		}
		return null;
	}

	public List<MachineContext> GetMachines()
	{
		// Returns the internal list itself, so changes made by callers affect the spawner.
		return _machines;
	}

	private IEnumerator SpawnMachines()
	{
		// Checked once per frame until the roster has loaded.
		while (!MachineDataProvider.IsLoaded)
		{
			yield return null;
		}
		List<MachineData> machineDataList = MachineDataProvider.GetAllMachineData();
		for (int index = 0; index < machineDataList.Count; index++)
		{
			MachineData machineData = machineDataList[index];
			SpawnMachine(machineData);
			_onMachineLoaded();
			// Yielding spreads the work over frames: with three entries the machines spawn on
			// frames 0, 1 and 2, and the all-loaded callbacks run on frame 3.
			yield return null;
		}
		_onAllMachinesLoaded();
	}

	private void SpawnMachine(MachineData machineData)
	{
		string playerName = machineData.playerName;
		Utility.Console.Log(StringResolver.ResolveString(1518538975) + playerName);
		MachineContext machine = new MachineContext();
		machine.model = new MachineModel(machineData.machineModelData);
		machine.model.SetColorData(machineData.GetColorData());
		machine.shieldState = machineData.GetShieldState();
		BuildMachine(playerName, machine, true, machineData.controlType);
		machine.machineObject.SetActive(false);
		// Add throws if two roster entries share a player name.
		_machinesByName.Add(playerName, machine);
		_machines.Add(machine);
	}

	private void ApplyControlType(bool isLocalPlayer, ControlType controlType)
	{
		if (isLocalPlayer)
		{
			ControlsController.SetControlType(controlType);
		}
	}

	private void BuildMachine(string playerName, MachineContext machine, bool isActive, ControlType controlType)
	{
		MachineGraph graph = null;
		RigidbodyStripper rig = null;
		machine.trackedItems = new List<RigidbodyStripper>();
		// Local means the player name equals the authenticated user's name; this picks both the
		// control type update and the builder method.
		bool isLocalPlayer = playerName == Authentication.User.Instance().Username;
		ApplyControlType(isLocalPlayer, controlType);
		if (!isLocalPlayer)
		{
			MachineBuilder.BuildRemoteMachine(ref machine, Vector3.zero, Quaternion.identity, out graph, out rig);
		}
		else
		{
			MachineBuilder.BuildLocalMachine(ref machine, Vector3.zero, Quaternion.identity, isActive, out graph, out rig);
		}
		// The rig is the first tracked item, and the weapon raycast below relies on this through
		// trackedItems[0].
		machine.trackedItems.Add(rig);
		machine.machineObject = rig.rootObject;
		machine.partsLayout = graph.partsLayout;
		machine.damageModel = graph.damageModel;
		AssignButtons(machine.transforms);
		if (!isLocalPlayer)
		{
			machine.weaponRaycast = AddWeaponRaycast(machine.trackedItems[0].primaryRigidbody.transform);
			// Visibility components are added by a coroutine rather than inline.
			TaskRunner.Instance.Run(AddVisibilityScripts(machine.trackedItems), true);
		}
		else
		{
			machine.weaponRaycast = null;
		}
	}

	private WeaponRaycast AddWeaponRaycast(Transform root)
	{
		return root.gameObject.AddComponent<WeaponRaycast>();
	}

	private void AssignButtons(FasterList<Transform> transforms)
	{
		AutomaticButtonAssignment buttonAssignment = new AutomaticButtonAssignment();
		buttonAssignment.PopulateCubeControls(transforms);
	}

	private IEnumerator AddVisibilityScripts(List<RigidbodyStripper> machines)
	{
		VisibilityScriptsEnumerator enumerator = new VisibilityScriptsEnumerator();
		enumerator.machineList = machines;
		enumerator.machines = machines;
		enumerator.spawner = this;
		return enumerator;
	}

	private sealed partial class VisibilityScriptsEnumerator : IEnumerator<object>, IEnumerator, IDisposable
	{
		/// <summary>
		/// AddVisibilityScripts sets machineList and machines to the same rig list.
		/// </summary>
		internal List<RigidbodyStripper> machineList;
		internal List<RigidbodyStripper>.Enumerator machineEnumerator;
		internal RigidbodyStripper machineRig;
		internal ToggleOptimizationsOnVisibility optimizationsToggle;
		internal ToggleScriptsOnVisibility scriptsToggle;
		internal ScriptsOnVisibilitySettings scriptsSettings;
		/// <summary>
		/// Iterator position: Dispose sets it to -1, and a value of 1 means machineEnumerator is
		/// live.
		/// </summary>
		internal int state;
		internal object current;
		internal List<RigidbodyStripper> machines;
		internal MachineSpawner3 spawner;

		object IEnumerator<object>.Current
		{
			get { return current; }
		}

		object IEnumerator.Current
		{
			get { return current; }
		}

		/// <summary>
		/// Disposes the list enumerator only when iteration was in progress, that is when the
		/// previous state was 1.
		/// </summary>
		public void Dispose()
		{
			int previousState = state;
			state = -1;
			if (previousState == 1)
			{
				machineEnumerator.Dispose();
			}
		}

		public void Reset()
		{
			// The enumerator cannot be restarted; AddVisibilityScripts creates a new one for each
			// machine.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Adds the component to the primary rigidbody of machineRig, which must be set before this
		/// is called.
		/// </summary>
		internal ToggleOptimizationsOnVisibility AddOptimizationsComponent()
		{
			return machineRig.primaryRigidbody.gameObject.AddComponent<ToggleOptimizationsOnVisibility>();
		}

		internal ToggleScriptsOnVisibility AddScriptsComponent()
		{
			return machineRig.primaryRigidbody.gameObject.AddComponent<ToggleScriptsOnVisibility>();
		}
	}
}
