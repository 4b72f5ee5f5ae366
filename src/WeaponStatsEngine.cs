/// <summary>
/// Applies server weapon stats to weapon nodes. After injection it requests a map from
/// item-descriptor key to WeaponStatsData. Nodes added before the map arrives have their ids
/// queued, and nodes added after it arrives get their stats at once. OnStatsLoaded stores the map
/// and then looks up each queued id in the node database, setting cooldown, fire cost and module
/// range on nodes that still exist. On failure the error is logged and an error window shown, and
/// weaponStats stays null, so later nodes keep being queued.
/// </summary>
internal sealed class WeaponStatsEngine : global::Svelto.ES.SingleNodeEngine<global::WeaponNode2>, global::IDependencyInjectable, global::Svelto.ES.IEngine, global::Svelto.ES.IQueryableNodeEngine
{
	/// <summary>
	/// Holds the ids of nodes added before the stats arrived; it is emptied once those stats have
	/// been applied.
	/// </summary>
	private readonly global::Svelto.DataStructures.FasterList<int> pendingNodeIds = new global::Svelto.DataStructures.FasterList<int>();

	private global::System.Collections.Generic.IDictionary<int, global::WeaponStatsData> weaponStats;

	private global::Svelto.ServiceLayer.IServiceRequestFactory requestFactory;

	private global::Svelto.ES.IEngineNodeDB nodesDatabase;

	void global::IDependencyInjectable.OnDependenciesInjected()
	{
		global::WeaponStatsRequest request = this.RequestFactory.Create<global::WeaponStatsRequest>();
		request.SetAnswer(new global::Svelto.ServiceLayer.ServiceAnswer<global::System.Collections.Generic.IDictionary<int, global::WeaponStatsData>>(new global::System.Action<global::System.Collections.Generic.IDictionary<int, global::WeaponStatsData>>(this.OnStatsLoaded), new global::System.Action<global::Svelto.ServiceLayer.ServiceBehaviour>(global::WeaponStatsEngine.OnStatsFailed)));
		request.Execute();
	}

	[global::Svelto.IoC.Inject]
	internal global::Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	protected override void Add(global::WeaponNode2 node)
	{
		if (this.weaponStats != null)
		{
			// The key from GenerateKey must exist in the map; the dictionary indexer throws
			// KeyNotFoundException for a descriptor that has no stats.
			global::WeaponStatsData stats = this.weaponStats[global::ItemDescriptorKey.GenerateKey(node.statsDescriptorComponent.itemDescriptor)];
			this.ApplyStats(node, stats);
		}
		else
		{
			this.pendingNodeIds.Add(node.ID);
		}
	}

	/// <summary>
	/// Removal does nothing, so the id of a node removed while stats are loading stays queued;
	/// ApplyPendingStats then skips it because QueryNode fails.
	/// </summary>
	protected override void Remove(global::WeaponNode2 node)
	{
	}

	private void ApplyPendingStats()
	{
		if (this.pendingNodeIds.Count > 0)
		{
			global::Svelto.DataStructures.FasterListEnumerator<int> enumerator = this.pendingNodeIds.GetEnumerator();
			while (enumerator.MoveNext())
			{
				int current = enumerator.Current;
				global::WeaponNode2 node;
				// QueryNode returns false for a queued node that is no longer in the database, and
				// that id is passed over.
				if (this.GetNodesDatabase().QueryNode<global::WeaponNode2>(current, out node))
				{
					global::WeaponStatsData stats = this.weaponStats[global::ItemDescriptorKey.GenerateKey(node.statsDescriptorComponent.itemDescriptor)];
					this.ApplyStats(node, stats);
				}
			}
			// The queue is cleared after one pass. weaponStats is already set by then, so Add
			// stops queuing from this point.
			this.pendingNodeIds.Clear();
		}
	}

	private void ApplyStats(global::WeaponNode2 node, global::WeaponStatsData stats)
	{
		node.cooldownStatsComponent.weaponCooldown = stats.cooldownBetweenShots;
		node.fireCostStatsComponent.weaponFireCost = stats.manaCost;
		node.moduleRangeComponent.SetModuleRange(stats.moduleRange);
	}

	private global::Svelto.ES.IEngineNodeDB GetNodesDatabase()
	{
		return this.nodesDatabase;
	}

	/// <summary>
	/// Write-only property; the database set here is the one ApplyPendingStats queries through
	/// GetNodesDatabase.
	/// </summary>
	public global::Svelto.ES.IEngineNodeDB nodesDB
	{
		set
		{
			this.nodesDatabase = value;
		}
	}

	private void OnStatsLoaded(global::System.Collections.Generic.IDictionary<int, global::WeaponStatsData> stats)
	{
		this.weaponStats = stats;
		this.ApplyPendingStats();
	}

	private static void OnStatsFailed(global::Svelto.ServiceLayer.ServiceBehaviour error)
	{
		// Logs the thrown exception when there is one and otherwise a new exception with a
		// resolved message, so something is logged before the error window appears.
		if (error.exceptionThrown != null)
		{
			global::UnityEngine.Debug.LogException(error.exceptionThrown);
		}
		else
		{
			global::UnityEngine.Debug.LogException(new global::System.Exception(global::StringResolver.ResolveString(1518508796)));
		}
		global::ErrorWindow.ShowServiceErrorWindow(error);
	}
}
