/*
 * Tracks, per target id, how much of a machine's CPU rating is still usable and pushes that share
 * to listeners. A creation event sums the CPU ratings of the template's cubes into the total and
 * initial values. Later destruction, hit and load updates move the total and the left-behind and
 * destroyed amounts, all kept in parallel dictionaries keyed by target id. GetAvailability
 * combines these into a share rescaled by a server-supplied noise ratio. The update methods index
 * these dictionaries directly, so the creation event must have added the id first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class CubeCpuTracker : IDependencyInjectable, IWaitForFrameworkDestruction
{
	[Inject]
	internal CubeEventsRegistry MessageHub { private get; set; }

	[Inject]
	internal ICubeList CubeList { private get; set; }

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	/// <summary>
	/// CPU total that starts equal to _initialCubes and then rises or falls with destruction
	/// updates.
	/// </summary>
	Dictionary<int, uint> _totalCubes = new Dictionary<int, uint>();
	
	/// <summary>
	/// CPU sum at creation; it is the divisor for availability and the value restored on target
	/// updates.
	/// </summary>
	Dictionary<int, uint> _initialCubes = new Dictionary<int, uint>();

	/// <summary>
	/// Health-weighted CPU of the damaged cubes in the alive set, recomputed in full by
	/// UpdateMapCPU.
	/// </summary>
	Dictionary<int, float> _cubesLeftBehind = new Dictionary<int, float>();

	/// <summary>
	/// CPU lost by connected, undestroyed cubes in the killed set, set by UpdateFinishedLoad.
	/// </summary>
	Dictionary<int, float> _cubesDestroyed = new Dictionary<int, float>();

	Dictionary<int, HashSet<InventoryItem>> _alivePartsCubeMap = new Dictionary<int, HashSet<InventoryItem>>();
	
	Dictionary<int, HashSet<InventoryItem>> _killedPartsCubeMap = new Dictionary<int, HashSet<InventoryItem>>();

	/// <summary>
	/// Stays zero until the server info answer arrives, so until then availability is the raw
	/// share.
	/// </summary>
	float _cpuDesignNoiseRatio;

	public uint GetCubeRating(int targetID)
	{
		return _totalCubes[targetID];
	}

	public float GetAvailability(int targetID)
	{
		// Example: initial 100, total 100, left behind 20 and destroyed 10 give 0.7; with a noise
		// ratio of 0.1 this becomes (0.7 − 0.1) / 0.9 ≈ 0.67, and any share below the noise ratio
		// clamps to 0.
		float share = (_totalCubes[targetID] - _cubesLeftBehind[targetID] - _cubesDestroyed[targetID]) / (float)_initialCubes[targetID];
		
		share = (share - _cpuDesignNoiseRatio) / (1f - _cpuDesignNoiseRatio);

		return Mathf.Max(0f, share);
	}

	/// <summary>
	/// Starts as an empty delegate so it can be invoked without a null check; adding and removing
	/// lock on this instance, but invoking does not.
	/// </summary>
	Action<int, uint, bool> _onTargetCreatedAction = delegate { };

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddRatingListener(Action<int, uint, bool> action)
	{
		_onTargetCreatedAction += action;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveRatingListener(Action<int, uint, bool> action)
	{
		_onTargetCreatedAction -= action;
	}

	Action<int, TargetType, int, float> _onTargetUpdatedAction = delegate { };

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddTargetListener(Action<int, TargetType, int, float> action)
	{
		_onTargetUpdatedAction += action;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveTargetListener(Action<int, TargetType, int, float> action)
	{
		_onTargetUpdatedAction -= action;
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		MessageHub.AddOnTargetCreatedObserver (AddTargetShareTracker);
		// Drops every per-target entry; the two set lookups throw if the id was never created.
		MessageHub.AddOnPlayerDestroyedObserver (record => {
			int targetID = record.Id;
			_totalCubes.Remove(targetID);
			_initialCubes.Remove(targetID);
			_cubesLeftBehind.Remove(targetID);
			_cubesDestroyed.Remove(targetID);
			HashSet<InventoryItem> killedParts = _killedPartsCubeMap[targetID];
			killedParts.Clear();
			_killedPartsCubeMap.Remove(targetID);
			HashSet<InventoryItem> aliveParts = _alivePartsCubeMap[targetID];
			aliveParts.Clear();
			_alivePartsCubeMap.Remove(targetID);
		});
		MessageHub.AddOnTargetUpdated (AddOnTargetUpdated);

		SetupCPUNoise ();
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		MessageHub.RemoveOnTargetCreatedObserver (AddTargetShareTracker);
		MessageHub.RemoveOnTargetUpdated (AddOnTargetUpdated);
	}

	void SetupCPUNoise ()
	{
		GetServerInfoRequest getPlayTestConfig = RequestFactory.Create<GetServerInfoRequest>();
		
		getPlayTestConfig.SetAnswer(new ServiceAnswer<ServerInfoResponse>(response => 
		                                                                        {
			_cpuDesignNoiseRatio = response.CpuDesignNoiseRatio;
		}, 
		                                                                        (behaviour) => ErrorWindow.ShowServiceErrorWindow(behaviour)));

		getPlayTestConfig.Execute();
	}

	void AddTargetShareTracker(CubeChangedData target)
	{
		int targetID = target.targetID;

		FasterList<InventoryItem> cubes = target.templateToUse.colliders;

		uint CPU = 0;
		
		// Sums the CPU rating of each collider's cube type; for example, three cubes rated 5, 5
		// and 10 give 20.
		for (int i=0; i < cubes.Count; i++)
			CPU += CubeList.GetCubeCPURating (cubes [i].GetCubeData().cubeType);

		_totalCubes [targetID] = CPU;
		_initialCubes [targetID] = CPU;
		_cubesLeftBehind [targetID] = 0f;
		_cubesDestroyed [targetID] = 0f;

		// An existing set is cleared and reused when the same id is created again, so the map
		// keeps one set per id.
		if(!_alivePartsCubeMap.ContainsKey(targetID))
			_alivePartsCubeMap[targetID] = new HashSet<InventoryItem>();
		else
			_alivePartsCubeMap[targetID].Clear();

		if(!_killedPartsCubeMap.ContainsKey(targetID))
			_killedPartsCubeMap[targetID] = new HashSet<InventoryItem>();
		else
			_killedPartsCubeMap[targetID].Clear();

		_onTargetCreatedAction(targetID, CPU, target.isLocalPlayer);
	}

	void AddOnTargetUpdated(CubeChangedData target)
	{
		int targetID = target.targetID;
		
		// An update resets the target to its creation CPU and clears all damage tracking before
		// announcing the rating again.
		_totalCubes [targetID] = _initialCubes [targetID];
		_cubesLeftBehind [targetID] = 0f;
		_cubesDestroyed [targetID] = 0f;
		 
		_killedPartsCubeMap[targetID].Clear();

		_alivePartsCubeMap[targetID].Clear();

		_onTargetCreatedAction(targetID, _totalCubes [targetID], target.isLocalPlayer);
	}

	internal void ApplyTaskUpdate(int instigatorID, TargetType targetType, int targetID, FasterList<InventoryItem> cubesDestroyed, FasterList<InventoryItem> cubesHit)
	{
		// Adds the destroyed cubes' CPU to the total, the opposite of the subtraction ReplaceTasks
		// makes.
		UpdateCPUDestroyed (targetID, cubesDestroyed);

		if (cubesHit.Count > 0)
		{
			HashSet<InventoryItem> aliveParts = _alivePartsCubeMap[targetID];

			for(int i =0; i < cubesHit.Count; ++i)
			{
				InventoryItem c = cubesHit[i];

				// A hit cube that is back at full structure health leaves the alive set, so it no
				// longer counts as left behind.
				if(c.currentStructureHealth == c.structureHealth)
					aliveParts.Remove(c);
			}

			UpdateMapCPU(targetID, aliveParts);
		}

		_onTargetUpdatedAction(instigatorID, targetType, targetID, GetAvailability(targetID));
	}

	void UpdateCPUDestroyed (int targetID, FasterList<InventoryItem> cubesDestroyed)
	{
		uint cpuDestroyed = 0;
		
		for(int i = 0; i < cubesDestroyed.Count; ++i)
		{
			cpuDestroyed += CubeList.GetCubeCPURating (cubesDestroyed [i].GetCubeData().cubeType);
		}
		
		// Add the amount of CPU we've destroyed
		_totalCubes [targetID] += cpuDestroyed;
	}

	internal void ReplaceTasks(int instigatorID, int targetID, FasterList<InventoryItem> cubesDestroyed, FasterList<InventoryItem> cubesForgotten)
	{
		// Subtracts the destroyed cubes' CPU from the uint total.
		UpdateCPULeftBehind (targetID, cubesDestroyed);

		if (cubesDestroyed.Count > 0)
		{
			HashSet<InventoryItem> alivePartsCubeMap = _alivePartsCubeMap [targetID];
			
			for(int i =0; i < cubesDestroyed.Count; ++i)
			{
				alivePartsCubeMap.Remove(cubesDestroyed[i]);
			}
		}

		// Forgotten cubes join the alive set, and then left-behind CPU is recomputed from the
		// whole set.
		if (cubesDestroyed.Count > 0 || cubesForgotten.Count > 0)
		{
			
			HashSet<InventoryItem> alivePartsCubeMap = _alivePartsCubeMap [targetID];
			
			for(int i =0; i < cubesForgotten.Count; ++i)
			{
				alivePartsCubeMap.Add(cubesForgotten[i]);
			}

			UpdateMapCPU(targetID, alivePartsCubeMap);
		}
		
		_onTargetUpdatedAction(instigatorID, TargetType.Player, targetID, GetAvailability(targetID));
	}

	void UpdateMapCPU(int targetID, HashSet<InventoryItem> partsCubeMap)
	{
		float cpuDestroyed = 0;

		foreach (InventoryItem cube in partsCubeMap)
		{
			cpuDestroyed += ComputeCPUNoisedDestroyed (cube);
		}
		
		// Overwrites rather than adds, so the value matches the set's contents as of this call.
		_cubesLeftBehind [targetID] = cpuDestroyed;
	}

	static float ComputeCPUNoisedDestroyed (InventoryItem cube)
	{
		// cubeHealth is added to both terms, which softens the ratio: structure 100, cube 50 and
		// current 25 give 1 − 75/150 = 0.5, and times a cpuRating of 10 that is 5.
		float oldMaxHealth = cube.structureHealth + cube.cubeHealth;
		
		float oldHealth = cube.currentStructureHealth + cube.cubeHealth;
		
		float destroyRatio = 1f - (oldHealth / oldMaxHealth);
		
		return destroyRatio * cube.GetCubeData().cpuRating;
	}
	
	void UpdateCPULeftBehind (int targetID, FasterList<InventoryItem> cubesDestroyed)
	{
		uint cpuLeftBehind = 0;
		
		for(int i = 0; i < cubesDestroyed.Count; ++i)
		{
			cpuLeftBehind += CubeList.GetCubeCPURating(cubesDestroyed[i].GetCubeData().cubeType);
		}
		
		_totalCubes [targetID] -= cpuLeftBehind;
	}

	internal void AddQueuedTask(int targetID, InventoryItem cube)
	{
		HashSet<InventoryItem> killedPartsCubeMap = _killedPartsCubeMap [targetID];

		killedPartsCubeMap.Add (cube);
	}

	internal void UpdateFinishedLoad(int targetID)
	{
		HashSet<InventoryItem> killedPartCubeMap = _killedPartsCubeMap[targetID];

		float cpuDestroyed = 0f;

		foreach (InventoryItem cube in killedPartCubeMap)
		{
			// Only cubes that are still connected and not destroyed contribute their cpuLost.
			if (!cube.IsDestroyed() && cube.isConnected)
				cpuDestroyed += cube.cpuLost;
		}

		_cubesDestroyed [targetID] = cpuDestroyed;

		// The target id also serves as the instigator id in this notification.
		_onTargetUpdatedAction(targetID, TargetType.Player, targetID, GetAvailability(targetID));
	}
}
