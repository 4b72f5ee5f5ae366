/*
 * Tracks which cubes lose power when used CPU exceeds the CPU budget, and turns off their
 * colliders. Listeners on the budget source keep the used and total ratings up to date. When used
 * CPU rises past the total, or loading finishes over budget, a breadth-first walk from the first
 * active cube marks the cubes that fit within the budget. Every other active cube that has a game
 * object joins the unpowered set and has its colliders disabled. Falling back within budget
 * re-enables those colliders and clears the set.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class CubePowerController : IDependencyInjectable
{
	uint _usedCpuRating;
	uint _totalCpuRating;

	readonly HashSet<InventoryItem> _notActivableCubes = new HashSet<InventoryItem>();
	readonly List<InventoryItem> _notActivableCubesList = new List<InventoryItem>();

	[Inject]
	public CpuBudgetSource CpuBudget
	{
		private get;

		set;
	}

	[Inject]
	public BadgeEventSource CubeIndexService
	{
		private get;

		set;
	}

	[Inject]
	internal ICubeList CubeListProvider
	{
		private get;

		set;
	}

	[Inject]
	public CubeViewController CubeView
	{
		private get;

		set;
	}

	[Inject]
	public CubeChangeNotifier CubeChanges
	{
		private get;

		set;
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		CpuBudget.AddCpuRangeListener(delegate(uint newUsedCpuRating, uint newTotalCpuRating)
		{
			// Only a change in used CPU triggers any work; a change in the total alone is stored
			// without recomputing.
			if (newUsedCpuRating != _usedCpuRating)
			{
				_usedCpuRating = newUsedCpuRating;
				if (newUsedCpuRating > _totalCpuRating)
				{
					InitNotActivableCubes();
				}
				else
				{
					DeactivateAllNotActivableCubes();
				}
			}
		});
		CpuBudget.AddCpuRatingListener(delegate(uint newTotalCpuRating)
		{
			if (newTotalCpuRating != _totalCpuRating)
			{
				_totalCpuRating = newTotalCpuRating;
			}
		});
		CubeChanges.RegisterLoadingFinishedCallback(OnLoadingFinished);
	}

	internal void OnCubeRemoved(InventoryItem cube)
	{
		// Removing an unpowered cube just drops it from the set. Removing a powered cube changes
		// what the walk can reach, so the walk is redone.
		if (_notActivableCubes.Count > 0 && !_notActivableCubes.Remove(cube))
		{
			InitNotActivableCubes();
		}
	}

	private void OnLoadingFinished(FasterList<InventoryItem> obj)
	{
		ClearPoweredCubes();
		if (_usedCpuRating > _totalCpuRating)
		{
			InitNotActivableCubes();
		}
	}

	public bool HasPoweredCubes()
	{
		return _notActivableCubes.Count > 0;
	}

	public ReadOnlyCollection<InventoryItem> GetPoweredCubes()
	{
		// The same list is reused, so a read-only view returned earlier shows the contents of the
		// latest call.
		_notActivableCubesList.Clear();
		_notActivableCubesList.AddRange(_notActivableCubes);
		return _notActivableCubesList.AsReadOnly();
	}

	public void ClearPoweredCubes()
	{
		_notActivableCubes.Clear();
	}

	private void InitNotActivableCubes()
	{
		Queue<InventoryItem> queue = new Queue<InventoryItem>();
		HashSet<InventoryItem> visited = new HashSet<InventoryItem>();
		InventoryItem root = FirstCube();
		if (root == null)
		{
			return;
		}
		uint num = 0u;
		queue.Enqueue(root);
		// A cube whose rating would push the sum past the total is skipped, and its neighbours are
		// not queued; smaller cubes later in the queue can still fit. Example: with a total of 10,
		// a root rated 4 and neighbours rated 5 then 3, the root and the 5 are kept for a sum of
		// 9, and the 3 would make 12, so it is left out.
		while (queue.Count > 0 && _totalCpuRating - num > 0u)
		{
			InventoryItem current = queue.Dequeue();
			CubeTypeID cubeType = current.GetCubeTypeComponent().cubeType;
			uint cubeCPURating = CubeListProvider.GetCubeCPURating(cubeType);
			if (num + cubeCPURating <= _totalCpuRating)
			{
				visited.Add(current);
				num += cubeCPURating;
				CubeGroup current2 = current.GetCubeGroup();
				FasterList<CubeGroup> featureNeighboursList = current2.GetFeatureNeighboursList();
				for (int j = 0; j < featureNeighboursList.Count; j++)
				{
					InventoryItem cube = featureNeighboursList[j].GetInventoryItem();
					if (!visited.Contains(cube) && !queue.Contains(cube))
					{
						queue.Enqueue(cube);
					}
				}
			}
		}
		HashSet<InventoryItem> activeCubes = CubeIndexService.GetActivePlayers();
		foreach (InventoryItem item in activeCubes)
		{
			GameObject g2 = CubeIndexService.GetCubeObject(item.location);
			if (g2 != null)
			{
				bool flag = !visited.Contains(item);
				bool flag2 = _notActivableCubes.Contains(item);
				// Colliders change only for cubes whose state changes, so repeated runs do not
				// re-toggle cubes that are already in the right state.
				if (flag && !flag2)
				{
					_notActivableCubes.Add(item);
					CubeView.SetCollidersEnabled(g2, false);
				}
				else if (!flag && flag2)
				{
					_notActivableCubes.Remove(item);
					CubeView.SetCollidersEnabled(g2, true);
				}
			}
		}
	}

	private void DeactivateAllNotActivableCubes()
	{
		foreach (InventoryItem item in _notActivableCubes)
		{
			GameObject cubeGO = CubeIndexService.GetCubeObject(item.location);
			if (cubeGO != null)
			{
				CubeView.SetCollidersEnabled(cubeGO, true);
			}
		}
		_notActivableCubes.Clear();
	}

	private InventoryItem FirstCube()
	{
		InventoryItem result = CubeIndexService.GetActivePlayers().FirstOrDefault();
		return result;
	}
}
