/*
 * Tallies, per player cube grid ID, how many cubes of each cube type ID were counted, and sends
 * those tallies as a DefendTheBaseBonusRequest network event. CountCubesAndRating tallies only
 * while counting is enabled and returns the summed CPU rating of the cubes. Pending tallies are
 * flushed in three ways: by Tick when the countdown runs out, by a call that asks for an immediate
 * send, or by a one-shot enumerator run on world switch. Each flush clears the tallies and
 * restarts a 5-second countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.DataStructures;
using Svelto.IoC;

internal sealed class BaseBonusTracker : IDependencyInjectable, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
	void IDependencyInjectable.OnDependenciesInjected()
	{
		// The enumerator added here sends any pending tallies when the world switch runs it.
		this.WorldSwitching.OnWorldIsSwitching.Add(this.SendDefendTheBaseBonusRequestOnWorldSwitching());
	}

	[DebuggerHidden]
	private IEnumerator SendDefendTheBaseBonusRequestOnWorldSwitching()
	{
		FlushEnumerator enumerator = new FlushEnumerator();
		enumerator.owner = this;
		return enumerator;
	}

	[Inject]
	internal IDispatchWorldSwitching WorldSwitching { private get; set; }

	[Inject]
	internal NetworkEventSender RequestSender { private get; set; }

	[Inject]
	internal ICubeList CubeList { private get; set; }

	/// <summary>
	/// The countdown starts at 0, so the first Tick that finds pending tallies sends them at once;
	/// after that it only runs down while tallies are pending, and sends come at least 5 seconds
	/// apart.
	/// </summary>
	public void Tick(float dt)
	{
		if (this._entityPlayers.Count > 0)
		{
			this._sendCountDown -= dt;
			if (this._sendCountDown <= 0f)
			{
				this.SendDefendTheBaseBonusRequest();
			}
		}
	}

	public void HandleWorldSwitch()
	{
	}

	public void EnableCounting()
	{
		this.isCurrentBaseDefendMode = true;
	}

	public void DisableCounting()
	{
		this.isCurrentBaseDefendMode = false;
	}

	/// <summary>
	/// Returns 0 while counting is disabled, yet sendImmediately still flushes whatever an earlier
	/// call tallied.
	/// </summary>
	public uint CountCubesAndRating(int playerCubeGridId, FasterList<InventoryItem> enemyList, bool sendImmediately)
	{
		uint num = 0U;
		if (this.isCurrentBaseDefendMode)
		{
			num = this.CalcDefendTheBaseBonus(enemyList, playerCubeGridId);
		}
		if (sendImmediately && this._entityPlayers.Count > 0)
		{
			this.SendDefendTheBaseBonusRequest();
		}
		return num;
	}

	private void SendDefendTheBaseBonusRequest()
	{
		if (this._entityPlayers.Count > 0)
		{
			this.RequestSender.SendEvent(NetworkEvents.NetworkEvent.DefendTheBaseBonusRequest, new NestedValuesMessage(this._entityPlayers));
		}
		// Clearing and the countdown reset run even when there was nothing to send.
		this._entityPlayers.Clear();
		this._sendCountDown = 5f;
	}

	/// <summary>
	/// Returns the summed CPU rating of all the given cubes, and adds one to the count for each
	/// cube's type ID under the given grid ID; for example, two cubes of type 7 and one of type 3
	/// for grid 12 add {7: 2, 3: 1} under key 12.
	/// </summary>
	private uint CalcDefendTheBaseBonus(FasterList<InventoryItem> aiCubes, int playerCubeGigGridId)
	{
		uint result = 0U;
		uint totalCPUUsage = 0U;
		for (int i = 0; i < aiCubes.Count; i++)
		{
			InventoryItem cube = aiCubes[i];
			result = cube.GetCube().cubeType.ID;
			totalCPUUsage += this.CubeList.GetCubeCPURating(cube.GetCube().cubeType);
			Dictionary<uint, uint> dictionary;
			if (!this._entityPlayers.TryGetValue(playerCubeGigGridId, out dictionary))
			{
				dictionary = new Dictionary<uint, uint>();
				this._entityPlayers.Add(playerCubeGigGridId, dictionary);
			}
			if (!dictionary.ContainsKey(result))
			{
				dictionary.Add(result, 0U);
			}
			dictionary[result]++;
		}
		return totalCPUUsage;
	}

	private float _sendCountDown;

	private Dictionary<int, Dictionary<uint, uint>> _entityPlayers = new Dictionary<int, Dictionary<uint, uint>>();

	private bool isCurrentBaseDefendMode;

	/// <summary>
	/// Single-step enumerator: the first MoveNext flushes the owner's pending tallies, and every
	/// call returns false, so it yields no items.
	/// </summary>
	private sealed class FlushEnumerator : IEnumerator<object>, IEnumerator, IDisposable
	{
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		public bool MoveNext()
		{
			int num = this.state;
			// The state is set to -1 before the check, so any later MoveNext does nothing.
			this.state = -1;
			if (num == 0 && this.owner._entityPlayers.Count > 0)
			{
				this.owner.SendDefendTheBaseBonusRequest();
			}
			return false;
		}

		[DebuggerHidden]
		public void Dispose()
		{
			this.state = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}

		internal int state;

		internal object current;

		internal BaseBonusTracker owner;
	}
}
