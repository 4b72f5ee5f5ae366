/*
 * Requests a list of names from the server once, upper-cases them and keeps them in
 * GameCache.cachedStrings. Later Execute calls answer from that cache without a round trip.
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
using Svelto.Context;
using ExitGames.Client.Photon.LoadBalancing;
using Svelto.Command.Dispatcher;
using Svelto.ES;
using System.Runtime.Serialization.Formatters.Binary;
using Svelto.Tasks.Internal;
using Svelto.IoC;


internal sealed class UpperCaseNamesRequest : ListServiceRequestBase<System.Collections.Generic.IList<string>>, IStringListRequest, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<string>>, Svelto.ServiceLayer.IServiceRequest
{
	public UpperCaseNamesRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518578141), 0)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
		return 10;
	}

	public override void Execute()
	{
		// On a cache hit, the caller gets a read-only view over a new List, so later changes to
		// the cache do not show in it.
		if (GameCache.cachedStrings != null)
		{
			if (GetAnswer() != null && GetAnswer().succeed != null)
			{
				GetAnswer().succeed(new System.Collections.Generic.List<string>(GameCache.cachedStrings).AsReadOnly());
			}
		}
		else
		{
			// Cache miss: the base class sends the request, and ParseResponse fills the cache.
			base.Execute();
		}
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateRequest()
	{
		// No parameters are sent; the operation code alone selects the data.
		return new ExitGames.Client.Photon.OperationRequest()
		{
			OperationCode = GetOperationCode()
		};
	}

	protected override System.Collections.Generic.IList<string> ParseResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		// Parameter 18 must hold a string[]; any other type makes the cast throw
		// InvalidCastException.
		IEnumerable<string> names = (string[]) ((System.Collections.Generic.Dictionary<byte, object>) response.Parameters)[(byte) 18];
		IEnumerable<string> source = names;
		if (toUpperSelector == null)
		{
			// The selector delegate is created once and reused on later parses.
			toUpperSelector = new System.Func<string, string>(ToUpper);
		}
		// ToUpper uses the current culture, so "abc" becomes "ABC"; a null entry throws
		// NullReferenceException.
		GameCache.cachedStrings = new List<string>(source.Select(toUpperSelector));
		// This view wraps the cached list itself rather than a copy.
		return GameCache.cachedStrings.AsReadOnly();
	}

	private static string ToUpper(string text)
	{
		return text.ToUpper();
	}

	private static System.Func<string, string> toUpperSelector;
}
