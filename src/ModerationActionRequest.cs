using System.Collections.Generic;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

internal sealed class ModerationActionRequest : ChatAnswerableRequest, ModerationRequest
{
    private ModerationParameters _parameters;

    public void Inject(ModerationParameters parameters)
    {
        _parameters = parameters;
    }

    protected override byte GetOperationCode()
    {
        return (byte)ChatOperationCode.AddOrUpdateSanction;
    }

    protected override OperationRequest CreateRequest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)ChatParameterCode.Receiver] = _parameters.playerName;
        parameters[(byte)ChatParameterCode.Type] = (int)_parameters.penalty.penaltyType;
        parameters[(byte)ChatParameterCode.Added] = _parameters.isInfinite;
        if (_parameters.penalty.reason != null)
        {
            parameters[(byte)ChatParameterCode.Text] = _parameters.penalty.reason;
        }
        if (_parameters.duration > 0)
        {
            parameters[(byte)ChatParameterCode.Duration] = _parameters.duration;
        }
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = parameters;
        return request;
    }

    protected override void ProcessResponse(OperationResponse response)
    {
        if (response.ReturnCode != 0)
        {
            serviceBehaviour.errorCode = response.ReturnCode;
            throw new System.Exception(response.DebugMessage);
        }
    }
}
