/*
 * Fetches the cube type definitions from the server and keeps them in GameCache.cubeTypeLookup.
 * Once that cache is filled, Execute answers from it without calling base.Execute. ParseResponse
 * fills the cache, marks the request done and fires onComplete. ClearResult empties the cache, so
 * the next Execute goes through base.Execute again.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class CubeTypesRequest : QuitOnFailureRequest<ReadOnlyDictionary<CubeTypeID, CubeDefinition>>, IAnswerOnComplete<ReadOnlyDictionary<CubeTypeID, CubeDefinition>>, CubeRarityRequest2, IServiceRequest, IAbstractTask, ITask
{
	private event Action<bool> onComplete;

	public CubeTypesRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518567159), 3)
	{
	}

	public bool isDone { get; private set; }

	public float progress { get; private set; }

	public IAbstractTask OnComplete(Action<bool> action)
	{
		onComplete += action;
		return this;
	}

	protected override byte GetOperationCode()
	{
		return 2;
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	public override void Execute()
	{
		// Cache hit: completion is reported at once, and the answer gets a read-only view of the
		// cached dictionary.
		if (GameCache.cubeTypeLookup != null)
		{
			isDone = true;
			progress = 1f;
			if (GetAnswer() != null && GetAnswer().succeed != null)
			{
				GetAnswer().succeed(new ReadOnlyDictionary<CubeTypeID, CubeDefinition>(GameCache.cubeTypeLookup));
			}
			if (onComplete != null)
			{
				onComplete(true);
			}
		}
		else
		{
			base.Execute();
		}
	}

	public void ClearResult()
	{
		GameCache.cubeTypeLookup = null;
	}

	protected override ReadOnlyDictionary<CubeTypeID, CubeDefinition> ParseResponse(OperationResponse response)
	{
		// Parameter 1 must hold a Dictionary<string, Hashtable>; any other type makes this cast
		// throw.
		Dictionary<string, Hashtable> cubeData = (Dictionary<string, Hashtable>)response.Parameters[1];
		GameCache.cubeTypeLookup = CubeTypeParser.Parse(cubeData);
		isDone = true;
		progress = 1f;
		if (onComplete != null)
		{
			onComplete(true);
		}
		// The returned dictionary wraps the shared cache rather than a separate dictionary built
		// here.
		return new ReadOnlyDictionary<CubeTypeID, CubeDefinition>(GameCache.cubeTypeLookup);
	}
}
