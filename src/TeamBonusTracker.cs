/*
 * Tracks team-protection bonuses. After the local player heals someone else, calls to
 * ComputeTeamBonus within ten seconds for a player id other than the healed one count the
 * destroyed cubes per player id and cube id, and return their summed CPU rating. Pending counts go
 * out as one ProtectTeamMateBonusRequest event and are cleared after each send. A send happens
 * from Tick every five seconds, when a caller passes flushNow, or when the world-switch enumerator
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker;

internal sealed class TeamBonusTracker : IDependencyInjectable, IWaitForFrameworkDestruction, ITickable, ITickableBase
{
	/// <summary>
	/// The flush enumerator is handed to OnWorldIsSwitching, so pending bonuses are sent when it
	/// runs; the heal listener fills pendingHeal.
	/// </summary>
	void IDependencyInjectable.OnDependenciesInjected()
	{
		WorldSwitchDispatcher.OnWorldIsSwitching.Add(this.FlushOnWorldSwitch());
		GameEvents.AddHealListener(new Action<int, int>(this.OnHealEvent));
	}

	/// <summary>
	/// A new delegate on the same method and instance compares equal to the one that was added.
	/// </summary>
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		GameEvents.RemoveHealListener(new Action<int, int>(this.OnHealEvent));
	}

	[Inject]
	internal CubeDamageEvents GameEvents
	{
		private get
		{
			return this.gameEvents;
		}
		set
		{
			this.gameEvents = value;
		}
	}

	[Inject]
	internal ITargetRegistry TargetRegistry
	{
		private get
		{
			return this.targetRegistry;
		}
		set
		{
			this.targetRegistry = value;
		}
	}

	[Inject]
	internal ICubeList CubeCatalog
	{
		private get
		{
			return this.cubeCatalog;
		}
		set
		{
			this.cubeCatalog = value;
		}
	}

	[Inject]
	internal IDispatchWorldSwitching WorldSwitchDispatcher
	{
		private get
		{
			return this.worldSwitchDispatcher;
		}
		set
		{
			this.worldSwitchDispatcher = value;
		}
	}

	[Inject]
	internal NetworkEventSender NetworkSender
	{
		private get
		{
			return this.networkSender;
		}
		set
		{
			this.networkSender = value;
		}
	}

	/// <summary>
	/// The timer only runs while bonuses are pending. It starts at 0, so the first such tick sends
	/// at once; after that, with deltaTime 0.5, it takes ten ticks to reach 0 again.
	/// </summary>
	public void Tick(float deltaTime)
	{
		if (this.bonusesByPlayer.Count > 0)
		{
			this.flushTimer -= deltaTime;
			if (this.flushTimer <= 0f)
			{
				this.SendPendingBonuses();
				this.flushTimer = 5f;
			}
		}
	}

	public void ClearPendingHeal()
	{
		this.pendingHeal = null;
	}

	/// <summary>
	/// Counts cubes only if a heal is pending, its target differs from playerId and it is under 10
	/// seconds old; otherwise it returns 0. flushNow sends anything pending either way.
	/// </summary>
	public uint ComputeTeamBonus(int playerId, FasterList<InventoryItem> destroyedCubes, bool flushNow)
	{
		uint result = 0U;
		if (this.pendingHeal != null && this.pendingHeal.GetTargetId() != playerId && (DateTime.UtcNow - this.pendingHeal.GetTimestamp()).TotalSeconds < 10.0)
		{
			result = this.AccumulateCubes(destroyedCubes, playerId);
		}
		if (flushNow)
		{
			this.SendPendingBonuses();
		}
		return result;
	}

	/// <summary>
	/// Only heals by the local player on another player count; one PendingHeal is reused, so the
	/// latest heal replaces the earlier target and time.
	/// </summary>
	private void OnHealEvent(int sourceId, int targetId)
	{
		if (this.TargetRegistry.IsLocalPlayer(TargetType.Player, sourceId) && sourceId != targetId)
		{
			if (this.pendingHeal == null)
			{
				this.pendingHeal = new TeamBonusTracker.PendingHeal();
			}
			this.pendingHeal.SetTargetId(targetId);
			this.pendingHeal.SetTimestamp(DateTime.UtcNow);
		}
	}

	[DebuggerHidden]
	private IEnumerator FlushOnWorldSwitch()
	{
		TeamBonusTracker.FlushIterator result = new TeamBonusTracker.FlushIterator();
		result.owner = this;
		return result;
	}

	private void SendPendingBonuses()
	{
		if (this.bonusesByPlayer.Count > 0)
		{
			this.NetworkSender.SendEvent(NetworkEvents.NetworkEvent.ProtectTeamMateBonusRequest, new NestedValuesMessage(this.bonusesByPlayer));
			this.bonusesByPlayer.Clear();
		}
	}

	/// <summary>
	/// Example: two cubes of id 7 and one of id 9 for player 3 add {7: 2, 9: 1} to
	/// bonusesByPlayer[3] and return the sum of their three CPU ratings.
	/// </summary>
	private uint AccumulateCubes(FasterList<InventoryItem> cubes, int playerId)
	{
		uint totalRating = 0U;
		for (int i = 0; i < cubes.Count; i++)
		{
			InventoryItem item = cubes[i];
			uint cubeId = item.GetPartCubeData().cubeType.ID;
			totalRating += this.CubeCatalog.GetCubeCPURating(item.GetPartCubeData().cubeType);
			Dictionary<uint, uint> cubeCounts;
			if (!this.bonusesByPlayer.TryGetValue(playerId, out cubeCounts))
			{
				cubeCounts = new Dictionary<uint, uint>();
				this.bonusesByPlayer.Add(playerId, cubeCounts);
			}
			if (!cubeCounts.ContainsKey(cubeId))
			{
				cubeCounts.Add(cubeId, 0U);
			}
			uint count = cubeCounts[cubeId];
			cubeCounts[cubeId] = count + 1U;
		}
		return totalRating;
	}

	private float flushTimer;

	private TeamBonusTracker.PendingHeal pendingHeal;

	private Dictionary<int, Dictionary<uint, uint>> bonusesByPlayer = new Dictionary<int, Dictionary<uint, uint>>();

	private CubeDamageEvents gameEvents;

	private ITargetRegistry targetRegistry;

	private ICubeList cubeCatalog;

	private IDispatchWorldSwitching worldSwitchDispatcher;

	private NetworkEventSender networkSender;

	private sealed class PendingHeal
	{
		public PendingHeal()
		{
		}

		public int GetTargetId()
		{
			return this.targetId;
		}

		public void SetTargetId(int value)
		{
			this.targetId = value;
		}

		public DateTime GetTimestamp()
		{
			return this.timestamp;
		}

		public void SetTimestamp(DateTime value)
		{
			this.timestamp = value;
		}

		private int targetId;

		private DateTime timestamp;
	}

	/// <summary>
	/// Single-step enumerator. Its state starts at 0, so the first MoveNext sends pending bonuses
	/// and returns false; later calls, and any after Dispose, do nothing. Reset is unsupported.
	/// </summary>
	private sealed class FlushIterator : IEnumerator, IDisposable, IEnumerator<object>
	{
		public FlushIterator()
		{
		}

		[DebuggerHidden]
		void IDisposable.Dispose()
		{
			this.state = -1;
		}

		bool IEnumerator.MoveNext()
		{
			int num = this.state;
			if (num != 0)
			{
				return false;
			}
			this.state = -1;
			this.owner.SendPendingBonuses();
			return false;
		}

		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		[DebuggerHidden]
		void IEnumerator.Reset()
		{
			throw new NotSupportedException();
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		internal int state;

		internal object current;

		internal TeamBonusTracker owner;
	}
}
