using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class LoadRoundDataRequest : QuitOnFailureRequest<RoundData>, IAnswerOnComplete<RoundData>, ILoadRoundDataRequest
{
    static RoundData _cachedRoundData;

    public LoadRoundDataRequest() : base(StringResolver.ResolveString(1518599864), StringResolver.ResolveString(1518552591), 0)
    {
    }

    public void ForceRefresh()
    {
        _cachedRoundData = null;
    }

    public override void Execute()
    {
        if (_cachedRoundData != null)
        {
            if (GetAnswer() != null && GetAnswer().succeed != null)
            {
                GetAnswer().succeed(_cachedRoundData);
            }
        }
        else
        {
            base.Execute();
        }
    }

    protected override byte GetOperationCode() { return 95; }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode()
        };
    }

    protected override RoundData ParseResponse(OperationResponse operationResponse)
    {
        Hashtable progressData = ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)100] as Hashtable;
        _cachedRoundData = new RoundData(
            Convert.ToInt32(progressData[StringResolver.ResolveString(1518564434)]),
            Convert.ToInt32(progressData[StringResolver.ResolveString(1518564424)]));
        return _cachedRoundData;
    }
}
