using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ServerTimeQueryRequest : QuitOnFailureRequest<DateTime>, IAnswerOnComplete<DateTime>, ServerTimeRequest, IServiceRequest
{
    public ServerTimeQueryRequest() : base("GetServerTime", "get server time", 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 121;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode()
        };
    }

    protected override DateTime ParseResponse(OperationResponse response)
    {
        long milliseconds = Convert.ToInt64(response.Parameters[(byte)1]);
        return DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).UtcDateTime;
    }
}
