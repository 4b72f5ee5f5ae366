/*
 * Service request that asks the server for a uint-to-uint table and builds it from the response's
 * integer dictionary. It stores a copy in GameCache.mappingTable, marks itself done with full
 * progress, and notifies the callbacks registered through OnComplete. Those callbacks run inside
 * parsing, so only ones added before the response arrives are called.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System;
using System.Collections.Generic;
using Svelto.Tasks;

internal sealed class RewardTableRequest : QuitOnFailureRequest<Dictionary<uint, uint>>, IRewardSource2, IAnswerOnComplete<Dictionary<uint, uint>>, IServiceRequest, IAbstractTask, ITask
{
	public RewardTableRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518566017), 3)
	{}

	private Action<bool> OnLoadedAction;
	private bool CompleteBool;
	private float Percentage;

	protected override byte GetOperationCode()
	{
		// Also used as the parameter key the response table is read from.
		return 16;
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest() { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
	}

	override protected Dictionary<uint, uint> ParseResponse(OperationResponse payload)
	{
		// Create a return dictionary
		Dictionary<uint, uint> globalWeaponLevelLookup = new Dictionary<uint, uint>();

		// The indexer and cast throw if the parameter is absent or not a Dictionary<int, int>.
		var xpToAdd = (Dictionary<int, int>)payload.Parameters[(byte)16];
		foreach (var kvp in xpToAdd)
		{
			globalWeaponLevelLookup.Add((uint)kvp.Key, (uint)kvp.Value);
		}
		// Returns the cached dictionary itself, so the caller and GameCache share one instance.
		GameCache.mappingTable = new Dictionary<uint, uint>(globalWeaponLevelLookup);

		CompleteBool = true;
		 Percentage = 1f;
		if (OnLoadedAction != null)
		{
			OnLoadedAction(true);
		}

		return GameCache.mappingTable;
	}

	/// <summary>
	/// Returns this request, so callers can chain calls or wait on it as a task.
	/// </summary>
	public IAbstractTask OnComplete(Action<bool> action)
	{
		OnLoadedAction += action;
		return this;
	}

	public bool isDone
	{
		get
		{
			return CompleteBool;
		}

		private set
		{
			CompleteBool = value;
		}
	}

	public float progress
	{
		get
		{
			return Percentage;
		}

		private set
		{
			Percentage = value;
		}
	}
}
