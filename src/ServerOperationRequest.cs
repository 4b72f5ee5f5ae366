/*
 * Sends a Photon operation with code 12 and no parameters; the response is not read and only
 * triggers FlushQueue. The base constructor receives two resolved strings and a zero.
 */
using Svelto.ServiceLayer;
using ExitGames.Client.Photon;

sealed class ServerOperationRequest : PhotonRequestBase, IPhotonRequest, IAnswerOnComplete, IServiceRequest
{
    public ServerOperationRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517050), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 12;
    }

    protected override void ProcessResponse(OperationResponse operationResponse)
    {
        FlushQueue();
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode() };
    }
}
