using System.Collections.Generic;
using ExitGames.Client.Photon;

internal abstract class NetworkOperation : PhotonRequestBase
{
    protected NetworkOperation(string errorTitle, string errorBody, int maxRetries)
        : base(errorTitle, errorBody, maxRetries)
    {
    }

    protected NetworkOperation(string errorTitle, string errorBody, ErrorOption errorOption)
        : base(errorTitle, errorBody, (int)errorOption)
    {
    }

    protected virtual OperationRequest BuildOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        return request;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = BuildOperationRequest();
        request.OperationCode = GetOperationCode();
        return request;
    }

    protected virtual void OnOperationResponse(OperationResponse operationResponse)
    {
        ParseResponse(operationResponse);
    }

    protected virtual void ParseResponse(OperationResponse operationResponse)
    {
    }

    protected override void ProcessResponse(OperationResponse operationResponse)
    {
        OnOperationResponse(operationResponse);
    }
}
