/*
 * Fetches combat stats, serving them from GameCache.inputState when that is already set. When it
 * is set, Execute hands a new CombatStats built from the cached value straight to the succeed
 * callback and completes without sending anything. Otherwise base.Execute sends the
 * empty-parameter request made by CreateRequest, and ParseResponse turns the reply into twelve
 * counters. It stores them in GameCache.inputState, so later executions take the cached path.
 * Complete marks the task done, sets progress to 1 and notifies every OnComplete subscriber with
 * true.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class FetchStatsTask : QuitOnFailureRequest<CombatStats>, IAnswerOnComplete<CombatStats>, IFetchStatsTask, IServiceRequest, IAbstractTask, ITask
{
	/// <summary>
	/// Callbacks added through OnComplete. Complete invokes all of them with true.
	/// </summary>
	private Action<bool> onComplete;

	private bool done;

	private float progressValue;

	public FetchStatsTask() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518512653), 0)
	{
	}

	public bool isDone
	{
		get
		{
			return this.done;
		}
	}

	private void SetDone(bool value)
	{
		this.done = value;
	}

	public float progress
	{
		get
		{
			return this.progressValue;
		}
	}

	private void SetProgress(float value)
	{
		this.progressValue = value;
	}

	public IAbstractTask OnComplete(Action<bool> action)
	{
		// Uses += so several callers can subscribe, and returns this so calls can be chained.
		this.onComplete += action;
		return this;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
		return 54;
	}

	public override void Execute()
	{
		if (GameCache.inputState != null)
		{
			// The cached path answers only when an answer with a succeed callback is attached, but
			// it completes in every case.
			if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
			{
				this.GetAnswer().succeed(new CombatStats(GameCache.inputState));
			}
			this.Complete();
		}
		else
		{
			base.Execute();
		}
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = this.GetOperationCode()
		};
	}

	protected override CombatStats ParseResponse(OperationResponse response)
	{
		// Parameter 1 must be a dictionary of hashtables holding the resolved key. Otherwise the
		// cast or the lookup throws before anything is cached.
		Dictionary<string, Hashtable> stats = (Dictionary<string, Hashtable>)response.Parameters[1];
		Hashtable table = stats[StringResolver.ResolveString(1518513135)];
		// A key missing from the Hashtable gives null, which Convert.ToUInt32 turns into 0. A
		// negative value throws OverflowException.
		uint item = Convert.ToUInt32(table[StringResolver.ResolveString(1518513096)]);
		uint item2 = Convert.ToUInt32(table[StringResolver.ResolveString(1518513083)]);
		uint item3 = Convert.ToUInt32(table[StringResolver.ResolveString(1518513050)]);
		uint item4 = Convert.ToUInt32(table[StringResolver.ResolveString(1518570589)]);
		uint item5 = Convert.ToUInt32(table[StringResolver.ResolveString(1518513022)]);
		uint item6 = Convert.ToUInt32(table[StringResolver.ResolveString(1518512995)]);
		uint item7 = Convert.ToUInt32(table[StringResolver.ResolveString(1518512977)]);
		uint item8 = Convert.ToUInt32(table[StringResolver.ResolveString(1518512962)]);
		uint item9 = Convert.ToUInt32(table[StringResolver.ResolveString(1518512934)]);
		uint item10 = Convert.ToUInt32(table[StringResolver.ResolveString(1518580050)]);
		uint item11 = Convert.ToUInt32(table[StringResolver.ResolveString(1518512938)]);
		uint item12 = Convert.ToUInt32(table[StringResolver.ResolveString(1518512920)]);
		CombatStats v = new CombatStats(item, item2, item3, item4, item5, item6, item7, item8, item9, item10, item11, item12);
		// Caching here makes the next Execute skip the request.
		GameCache.inputState = v;
		// Listeners are notified before this method returns the parsed result.
		this.Complete();
		return new CombatStats(GameCache.inputState);
	}

	private void Complete()
	{
		// Done and progress are set before the callbacks run, so a subscriber that reads isDone or
		// progress sees true and 1.
		this.SetDone(true);
		this.SetProgress(1f);
		if (this.onComplete != null)
		{
			this.onComplete(true);
		}
	}
}
