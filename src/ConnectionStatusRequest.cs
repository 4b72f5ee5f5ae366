/// <summary>
/// Service request with operation code 20 that sends an empty parameter dictionary and builds a
/// StatusInfo from the response: a bool from parameter 20 and a description string from parameter
/// 19. The base constructor gets two resolved strings and the byte 3. The casts throw if the
/// response lacks either key or holds another type there.
/// </summary>
internal sealed class ConnectionStatusRequest : QuitOnFailureRequest<StatusInfo>, Svelto.ServiceLayer.IAnswerOnComplete<StatusInfo>, MaintenanceModeCheckRequest, Svelto.ServiceLayer.IServiceRequest
{
    public ConnectionStatusRequest()
        : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518537448), (byte)3)
    {
        return;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 20;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateRequest()
    {
        ExitGames.Client.Photon.OperationRequest request;
        request = new ExitGames.Client.Photon.OperationRequest();
        request.Parameters = new System.Collections.Generic.Dictionary<byte, object>();
        request.OperationCode = this.GetOperationCode();
        return request;
    }

    protected override StatusInfo ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        bool status;
        status = (bool)response.Parameters[(byte)20];
        string description;
        description = (string)response.Parameters[(byte)19];
        return new StatusInfo(status, description);
    }
}
