/// <summary>
/// Decides which cubes leave a machine after some are removed. It splits the remaining cubes into
/// connected groups and, for player machines, keeps the group with the highest CPU value above the
/// remaining budget while collecting the rest as disconnected; a breadth-first pass then relinks
/// group parents from the kept group.
/// </summary>
internal sealed class PowerGridResolver : IDependencyInjectable
{
	private ConnectedGroupFinder _groupFinder;

	private MachineRegistry _entityLookup;

	private ICubeList _cubeList;

	private CubeCpuTracker _cpuBudget;

	/// <summary>
	/// Filled by the group finder as triples per group: start offset into the returned item list,
	/// item count, and CPU value.
	/// </summary>
	private Svelto.DataStructures.FasterList<uint> _groupRanges = new Svelto.DataStructures.FasterList<uint>();

	private Svelto.DataStructures.FasterList<InventoryItem> _disconnectedItems = new Svelto.DataStructures.FasterList<InventoryItem>();

	private System.Collections.Generic.Queue<CubeGroup> _pendingGroups = new System.Collections.Generic.Queue<CubeGroup>();

	private Svelto.DataStructures.FasterList<CubeGroup> _visitedGroups = new Svelto.DataStructures.FasterList<CubeGroup>();

	public PowerGridResolver()
	{
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		this._groupFinder = new ConnectedGroupFinder(this.CubeList);
	}

	[Svelto.IoC.Inject]
	internal MachineRegistry EntityLookup
	{
		private get
		{
			return this._entityLookup;
		}
		set
		{
			this._entityLookup = value;
		}
	}

	[Svelto.IoC.Inject]
	internal ICubeList CubeList
	{
		private get
		{
			return this._cubeList;
		}
		set
		{
			this._cubeList = value;
		}
	}

	[Svelto.IoC.Inject]
	internal CubeCpuTracker CpuBudget
	{
		private get
		{
			return this._cpuBudget;
		}
		set
		{
			this._cpuBudget = value;
		}
	}

	/// <summary>
	/// The returned list may be _disconnectedItems, which is cleared and refilled on the next call,
	/// so callers must use it before calling again.
	/// </summary>
	internal Svelto.DataStructures.FasterList<InventoryItem> ResolveConnected(TargetType targetType, int machineId, int playerId, Svelto.DataStructures.FasterList<InventoryItem> removedItems)
	{
		this._groupRanges.Clear();
		bool ignoreCpu = false;
		Svelto.DataStructures.FasterList<InventoryItem> separatedItems = this._groupFinder.FindGroups(removedItems, this._groupRanges, ref ignoreCpu);
		if (targetType != TargetType.Player)
		{
			return separatedItems;
		}
		BadgeEventSource machine = this.EntityLookup.Get(targetType, machineId);
		// When the finder sets ignoreCpu, the budget stays 0 and any group with a positive CPU
		// value can win.
		uint availableCpu = 0u;
		if (!ignoreCpu)
		{
			availableCpu = this.CpuBudget.GetCubeRating(playerId);
			this.SubtractCpu(ref availableCpu, removedItems, separatedItems);
		}
		uint bestCpu = availableCpu;
		int bestGroup = -1;
		// Picks the strictly largest CPU value above the budget, and ties keep the earlier group.
		// Example: triples (0,4,10) and (4,2,30) with budget 12 choose the second, at i = 3.
		for (int i = 0; i < this._groupRanges.Count; i += 3)
		{
			if (this._groupRanges[i + 2] > bestCpu)
			{
				bestCpu = this._groupRanges[i + 2];
				bestGroup = i;
			}
		}
		// No group beats the budget, so all separated items are returned unchanged.
		if (bestGroup == -1)
		{
			return separatedItems;
		}
		System.Collections.Generic.HashSet<InventoryItem> machineItems = machine.GetPlayers();
		this._disconnectedItems.Clear();
		if (!ignoreCpu)
		{
			// An item is listed only if its group is not yet marked, and listing it marks the
			// group, so later items of that group are skipped.
			foreach (InventoryItem item in machineItems)
			{
				if (!item.GetGroup().isMarked)
				{
					this._disconnectedItems.Add(item);
					item.GetGroup().isMarked = true;
				}
			}
		}
		// Items of every group except the winner are added as disconnected; the winner's items
		// have their groups unmarked.
		for (int i = 0; i < this._groupRanges.Count; i += 3)
		{
			uint start = this._groupRanges[i];
			uint end = start + this._groupRanges[i + 1];
			if (i != bestGroup)
			{
				for (uint j = start; j < end; j++)
				{
					this._disconnectedItems.Add(separatedItems[(int)j]);
				}
			}
			else
			{
				for (uint j = start; j < end; j++)
				{
					separatedItems[(int)j].GetGroup().isMarked = false;
				}
				if (!ignoreCpu)
				{
					this.MarkReachable(separatedItems[(int)start].GetGroup());
				}
			}
		}
		return this._disconnectedItems;
	}

	private void SubtractCpu(ref uint cpu, Svelto.DataStructures.FasterList<InventoryItem> removedItems, Svelto.DataStructures.FasterList<InventoryItem> separatedItems)
	{
		for (int i = 0; i < removedItems.Count; i++)
		{
			cpu = cpu - this.CubeList.GetCubeCPURating(removedItems[i].GetCubeData().cubeType);
		}
		for (int i = 0; i < separatedItems.Count; i++)
		{
			cpu = cpu - this.CubeList.GetCubeCPURating(separatedItems[i].GetCubeData().cubeType);
		}
	}

	/// <summary>
	/// Breadth-first walk from start over neighbours that are neither visited nor marked, setting
	/// each reached group's parent to the group it was reached from; visit flags are cleared
	/// afterwards so the next walk starts clean.
	/// </summary>
	private void MarkReachable(CubeGroup start)
	{
		start.SetParent(null);
		start.isVisited = true;
		this._pendingGroups.Enqueue(start);
		this._visitedGroups.Add(start);
		while (this._pendingGroups.Count > 0)
		{
			CubeGroup current = this._pendingGroups.Dequeue();
			Svelto.DataStructures.FasterList<CubeGroup> neighbours = current.GetNeighbours();
			for (int i = neighbours.Count - 1; i >= 0; i--)
			{
				CubeGroup neighbour = neighbours[i];
				if (!neighbour.isVisited && !neighbour.isMarked)
				{
					neighbour.isVisited = true;
					neighbour.SetParent(current);
					this._pendingGroups.Enqueue(neighbour);
					this._visitedGroups.Add(neighbour);
				}
			}
		}
		for (int i = this._visitedGroups.Count - 1; i >= 0; i--)
		{
			this._visitedGroups[i].isVisited = false;
		}
		this._visitedGroups.Clear();
	}
}
