/*
 * Photon request types for server operations. Each builds an OperationRequest with its operation
 * code and byte-keyed parameters, then parses the OperationResponse into a typed result.
 * RegisterNameRequest and ExchangeValueRequest take their input through Inject before sending.
 * LevelUpDataRequest keeps its parsed list in GameCache.levelUps and answers from that cache on
 * later runs until ClearCache. RegisterNameRequest likewise adds to GameCache.cachedStrings.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class RegisterNameRequest : ListServiceRequestBase<RequestResult>, IAnswerOnComplete<RequestResult>, IServiceRequest<string>, IRequestMarker3
{
	private string _name;

	public RegisterNameRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518578109), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 11;
	}

	public void Inject(string name)
	{
		this._name = name;
	}

	protected override OperationRequest CreateRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = this.GetOperationCode();
		var parameters = new Dictionary<byte, object>();
		parameters.Add((byte)8, this._name);
		operationRequest.Parameters = parameters;

		return operationRequest;
	}

	protected override RequestResult ParseResponse(OperationResponse operationResponse)
	{
		// The response content is not read: the upper-cased name is added to the shared cache, and
		// the whole cache is returned as a successful result. Inject must run first, as a null
		// name throws here.
		GameCache.cachedStrings.Add(this._name.ToUpper());

		RequestResult result = new RequestResult();
		result.Successful = true;
		result.Error = null;
		result.Data = GameCache.cachedStrings.AsReadOnly();
		return result;
	}
}

internal sealed class ExchangeValueRequest : QuitOnFailureRequest<uint>, IUintRequest, IServiceRequest<uint>, IAnswerOnComplete<uint>
{
	private uint _playerId;

	public ExchangeValueRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518565428), 0)
	{
	}

	public void Inject(uint playerID)
	{
		this._playerId = playerID;
	}

	protected override byte GetOperationCode()
	{
		return 39;
	}

	protected override OperationRequest CreateRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		var parameters = new Dictionary<byte, object>();

		// Sent as Int32, so an id above int.MaxValue makes Convert.ToInt32 throw
		// OverflowException.
		parameters[(byte)43] = Convert.ToInt32(this._playerId);

		operationRequest.Parameters = parameters;
		operationRequest.OperationCode = this.GetOperationCode();

		return operationRequest;
	}

	protected override uint ParseResponse(OperationResponse operationResponse)
	{
		int tempScore = (int)(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)43]);
		// The reply uses the same key 43; a negative value makes Convert.ToUInt32 throw
		// OverflowException.
		return Convert.ToUInt32(tempScore);
	}
}

internal sealed class LevelUpDataRequest : QuitOnFailureRequest<FasterReadOnlyList<LevelUpData>>, IAnswerOnComplete<FasterReadOnlyList<LevelUpData>>, ILevelUpDataRequest, IAbstractTask, ITask
{
	private bool _iamdone;
	private float _progress;

	public LevelUpDataRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518566428), 3)
	{
	}

	public bool isDone
	{
		get { return this._iamdone; }
	}

	public float progress
	{
		get { return this._progress; }
	}

	public IAbstractTask OnComplete(Action<bool> onComplete)
	{
		this._onComplete += onComplete;

		return this;
	}

	public override void Execute()
	{
		// On a cache hit, the answer and completion callbacks run synchronously with the stored
		// list and nothing is sent. Otherwise base.Execute runs, and ParseResponse, when reached,
		// fills the cache.
		if(GameCache.levelUps != null)
		{
			if (GetAnswer() != null && GetAnswer().succeed != null)
          		GetAnswer().succeed(new FasterReadOnlyList<LevelUpData>(GameCache.levelUps));
        	this._iamdone = true;
        	this._progress = 1;

		 	if (_onComplete != null)
          		_onComplete(true);
		}
		else
		{
			base.Execute();
		}
	}

	public void ClearCache()
	{
		// Makes the next Execute go past the cache instead of returning the stored list.
		GameCache.levelUps = null;
	}

	private event Action<bool> _onComplete;

	protected override byte GetOperationCode() { return 3; }

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	protected override FasterReadOnlyList<LevelUpData> ParseResponse(OperationResponse operationResponse)
	{
		FasterList<LevelUpData> rList = new FasterList<LevelUpData>();

		// Parameter 1 maps string keys to Hashtables. NumericStringComparer orders the keys by
		// integer value, so "1", "10", "2" come out as 1, 2, 10 rather than the ordinal 1, 10, 2.
		SortedDictionary<string, Hashtable> sortedDict = new SortedDictionary<string, Hashtable>((Dictionary<string, Hashtable>)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1], new NumericStringComparer());
		
		foreach (KeyValuePair<string, Hashtable> pair in sortedDict)
		{
			uint daily_id = Convert.ToUInt32(pair.Key);

			Hashtable progData = pair.Value;

			LevelUpData levelUp = GetLevelUpData(daily_id, progData);

			rList.Add(levelUp);
		}

		// Cached before completion is signalled, so completion listeners and later Execute calls
		// see this same list.
		GameCache.levelUps = rList;

		this._iamdone = true;
		this._progress = 1;
		if (_onComplete != null)
			_onComplete(true);

		return rList.AsReadOnly(); 
	}

	private LevelUpData GetLevelUpData(uint dailyID, Hashtable progressionData)
    {
        // Rank and tier each default to 0 when their key is absent from the entry.
        uint rankID = 0;
        if (progressionData.ContainsKey(StringResolver.ResolveString(1518566904)))
            rankID = Convert.ToUInt32(progressionData[StringResolver.ResolveString(1518566904)]);

        uint tier = 0;
        if (progressionData.ContainsKey(StringResolver.ResolveString(1518566866)))
            tier = Convert.ToUInt32(progressionData[StringResolver.ResolveString(1518566866)]);

        return new LevelUpData(rankID, tier);
    }

	private sealed class NumericStringComparer : IComparer<string>
	{
		public int Compare(string x, string y)
		{
			// A non-numeric key makes Convert.ToInt32 throw FormatException, which fails the whole
			// parse.
			int first = Convert.ToInt32(x);
			int second = Convert.ToInt32(y);
			return first - second;
		}
	}
}

internal sealed class StatsPairRequest : QuitOnFailureRequest<StatsPair>, IAnswerOnComplete<StatsPair>, IStatsPairRequest
{
	public StatsPairRequest() : base(StringResolver.ResolveString(1518599864), StringResolver.ResolveString(1518552591), 0)
	{
	}

	protected override byte GetOperationCode() { return 95; }

	protected override OperationRequest CreateRequest()
	{
		// No parameters are sent with this operation.
		return new OperationRequest
		{
			OperationCode = GetOperationCode()
		};
	}

	protected override StatsPair ParseResponse(OperationResponse operationResponse)
	{
		// Parameter 100 is expected to be a Hashtable; anything else makes as return null, and the
		// indexer below then throws. A missing key yields null, which Convert.ToUInt32 turns into
		// 0.
		var progressDat = ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)100] as Hashtable;
		StatsPair rData = new StatsPair(
			Convert.ToUInt32(progressDat[StringResolver.ResolveString(1518564434)]),
			Convert.ToUInt32(progressDat[StringResolver.ResolveString(1518564424)]));
		return rData;
	}
}
