/*
 * Service request that wraps injected RequestData, sends it as a single operation parameter and
 * turns the reply's byte array into a ServerResponse. The base class, which quits on failure,
 * drives the exchange through CreateRequest and ParseResponse, so Inject must come before the
 * request is created.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System.Collections.Generic;
internal sealed class SaveDataRequest : QuitOnFailureRequest<ServerResponse>, ServerRequest, IAnswerOnComplete<ServerResponse>, IServiceRequest<RequestData>, IServiceRequest
{
    private RequestData _requestData;
    public SaveDataRequest() : base("Server/FetchSecuredDataForPlayerService", "playerprofile_fetchsecureddata", 0)
    {
    }
    protected override byte GetOperationCode()
    {
        return 86;
    }
    public void Inject(RequestData userSecureRequest)
    {
        _requestData = new RequestData(userSecureRequest);
    }
    protected override OperationRequest CreateRequest()
    {
        OperationRequest operationRequest = new OperationRequest();
        operationRequest.Parameters = new Dictionary<byte, object>();
        ((Dictionary<byte, object>)operationRequest.Parameters)[(byte)92] = _requestData.aesa();
        operationRequest.OperationCode = GetOperationCode();
        return operationRequest;
    }
    protected override ServerResponse ParseResponse(OperationResponse usafrData)
    {
        // The indexer throws if the reply lacks this key; a value that is not a byte array reaches
        // ServerResponse as null.
        byte[] arrayByte = ((Dictionary<byte, object>)usafrData.Parameters)[(byte)93] as byte[];
        return new ServerResponse(arrayByte);
    }
}
