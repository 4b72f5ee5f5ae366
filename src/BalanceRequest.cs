/*
 * Sends the stored uint-to-uint dictionary to the server as a binary-serialized blob and turns the
 * reply into a BalanceRecord. Inject must run before CreateRequest, because CreateRequest
 * enumerates the injected entries. ParseResponse writes the reply's currency value and hex-keyed
 * entries into shared GameCache fields, and also returns fresh copies to the caller.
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
using Simulation;
using System.Linq;
using Bolt;
using RPC;
using UnityEngine;
using BoltInternal;
using System;
using Svelto.Tasks;
using Fabric;
using Svelto.Observer;
using Svelto.Command;
using System.IO;
using Svelto.Context;
using ExitGames.Client.Photon.LoadBalancing;
using Svelto.Command.Dispatcher;
using Svelto.ES;
using System.Runtime.Serialization.Formatters.Binary;
using Svelto.Tasks.Internal;
using Svelto.IoC;


internal sealed class BalanceRequest : QuitOnFailureRequest<BalanceRecord>, Svelto.ServiceLayer.IAnswerOnComplete<BalanceRecord>, Svelto.ServiceLayer.IServiceRequest<System.Collections.Generic.Dictionary<uint, uint>>, IDictionaryRequest, Svelto.ServiceLayer.IServiceRequest
{
	public BalanceRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518563131), 0)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
		// CreateRequest copies this value into the request's OperationCode.
		return 17;
	}

	public void Inject(System.Collections.Generic.Dictionary<uint, uint> values)
	{
		// Copies the caller's dictionary, so later changes to it do not alter what is sent.
		entries = new Dictionary<uint, uint>(values);
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateRequest()
	{
		var request = new ExitGames.Client.Photon.OperationRequest();
		request.Parameters = new System.Collections.Generic.Dictionary<byte, object>();
		var copy = new Dictionary<uint, uint>();
		foreach (var entry in entries)
		{
			copy.Add(entry.Key, entry.Value);
		}
		BinaryFormatter formatter = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		// The serialized bytes go out under parameter key 72; the reply is read from keys 73 and
		// 74.
		formatter.Serialize(stream, copy);
		request.Parameters[(byte) 72] = stream.ToArray();
		request.OperationCode = GetOperationCode();
		return request;
	}

	protected override BalanceRecord ParseResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		Dictionary<string, int> received = response.Parameters[(byte) 73] as System.Collections.Generic.Dictionary<string, int>;
		long currency = Convert.ToInt64(response.Parameters[(byte) 74]);
		Balance balance;
		balance = new Balance();
		// Convert.ToUInt32 throws OverflowException if the long is negative or above
		// uint.MaxValue.
		balance.softCurrency = Convert.ToUInt32(currency);
		GameCache.cachedTicks = currency;
		if (GameCache.mappingTable == null)
		{
			GameCache.mappingTable = new Dictionary<uint, uint>();
		}
		var result = new Dictionary<uint, uint>();
		foreach (var entry in received)
		{
			// Keys arrive as hexadecimal text: "1A" becomes 26. A key that is not valid hex throws
			// FormatException.
			uint key = Convert.ToUInt32(entry.Key, 16);
			uint value = Convert.ToUInt32(entry.Value);
			// Entries are merged into the shared table by overwriting, so keys missing from this
			// reply keep their earlier values.
			GameCache.mappingTable[key] = value;
			result[key] = value;
		}
		return new BalanceRecord(balance, new Dictionary<uint, uint>(result));
	}

	private System.Collections.Generic.Dictionary<uint, uint> entries;
}
