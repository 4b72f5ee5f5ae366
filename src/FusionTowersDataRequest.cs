/*
 * Fetches fusion tower settings once and answers later requests from GameCache. Execute checks
 * GameCache.towersData first. When it is set, Execute answers at once with a copy and marks the
 * task done; otherwise the base request goes to the server and ParseResponse fills the cache. The
 * class also acts as a Svelto task, exposing isDone, progress and an OnComplete callback chain
 * that Complete fires.
 */
#pragma warning disable 109

using Utility;
using UnityEngine.EventSystems;
using ExitGames.Client.Photon;

using UnityEngine.SceneManagement;
using UnityEngine.UI.StandaloneInput;
using UnityEngine.UI;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.ES.Legacy;
using Svelto.DataStructures;
using System.Collections;
using Simulation;
using Bolt;
using RPC;
using UnityEngine;
using BoltInternal;
using System.Collections.ObjectModel;
using System;
using Svelto.Tasks;
using Fabric;
using Svelto.Observer;
using Svelto.Command;
using Svelto.Context;
using ExitGames.Client.Photon.LoadBalancing;
using Svelto.Command.Dispatcher;
using Svelto.ES;
using System.Runtime.Serialization.Formatters.Binary;
using Svelto.Tasks.Internal;
using Svelto.IoC;


internal sealed class FusionTowersDataRequest : QuitOnFailureRequest<FusionTowersData>, Svelto.ServiceLayer.IAnswerOnComplete<FusionTowersData>, IFusionTowersRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask
{
	public FusionTowersDataRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518512816), 0)
	{
	}

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	private void SetDone(bool value)
	{
		done = value;
	}

	public float progress
	{
		get
		{
			return currentProgress;
		}
	}

	private void SetProgress(float value)
	{
		currentProgress = value;
	}

	public Svelto.Tasks.IAbstractTask OnComplete(System.Action<bool> callback)
	{
		// Callbacks accumulate, and each one fires on every Complete call. Returning this lets
		// calls chain.
		completed += callback;
		return this;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
		// CreateRequest copies this value into OperationCode.
		return 55;
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateRequest()
	{
		// No parameters are sent; the operation code alone selects the data.
		return new ExitGames.Client.Photon.OperationRequest()
		{
			Parameters = new System.Collections.Generic.Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	public override void Execute()
	{
		if (GameCache.towersData != null)
		{
			// When no answer handler is set, only completion is signalled.
			if (GetAnswer() != null && GetAnswer().succeed != null)
			{
				GetAnswer().succeed(CopyCachedData());
			}
			Complete();
		}
		else
		{
			// Cache miss: the request goes through the base class and its result arrives through
			// ParseResponse.
			base.Execute();
		}
	}

	protected override FusionTowersData ParseResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		var upgrades = new Dictionary<uint, FusionTowersUpgradeData>();
		// Parameter 1 holds named sections, each a Hashtable. A missing section name throws
		// KeyNotFoundException.
		var sections = (Dictionary<string, ExitGames.Client.Photon.Hashtable>) ((System.Collections.Generic.Dictionary<byte, object>) response.Parameters)[(byte) 1];
		ExitGames.Client.Photon.Hashtable upgradeTable = sections[StringResolver.ResolveString(1518512785)];
		foreach (var key in upgradeTable.Keys)
		{
			// Each key is turned into text and parsed as an unsigned decimal, so key 12 gives
			// tower id 12. The entry is then looked up by that text.
			string keyText = Convert.ToString(key);
			uint towerId = Convert.ToUInt32(keyText);
			var entry = (Dictionary<string, object>) upgradeTable[keyText];
			uint id = towerId;
			var firstValue = Convert.ToSingle(entry[StringResolver.ResolveString(1518512781)]);
			var secondValue = Convert.ToSingle(entry[StringResolver.ResolveString(1518512737)]);
			var upgrade = new FusionTowersUpgradeData(firstValue, secondValue);
			// Add throws on a duplicate id, which happens if two keys parse to the same number,
			// such as "7" and "07".
			upgrades.Add(id, upgrade);
		}
		ExitGames.Client.Photon.Hashtable bonusTable = sections[StringResolver.ResolveString(1518512704)];
		var data = new FusionTowersData(Convert.ToSingle(bonusTable[(object) StringResolver.ResolveString(1518512695)]), Convert.ToSingle(bonusTable[(object) StringResolver.ResolveString(1518512683)]), upgrades);
		// The cache is filled before Complete, so completion callbacks already see it set.
		GameCache.towersData = data;
		Complete();
		return CopyCachedData();
	}

	private FusionTowersData CopyCachedData()
	{
		// A new FusionTowersData is built on each call. Its upgrade map is a ReadOnlyDictionary
		// over the cached dictionary, so callers cannot add or remove entries through it.
		FusionTowersData copy = new FusionTowersData(GameCache.towersData.updateBonusFromMinute, GameCache.towersData.updateBonusToMinute, (System.Collections.Generic.IDictionary<uint, FusionTowersUpgradeData>) new Svelto.DataStructures.ReadOnlyDictionary<uint, FusionTowersUpgradeData>(GameCache.towersData.upgradeData));
		return copy;
	}

	private void Complete()
	{
		// Done and progress are set before callbacks run, so a callback that reads isDone sees
		// true.
		SetDone(true);
		SetProgress(1f);
		if (completed != null)
		{
			completed(true);
		}
	}

	private System.Action<bool> completed;
	private bool done;
	private float currentProgress;
}
