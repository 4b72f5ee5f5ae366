using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class LoadPlayerLevelRequest : QuitOnFailureRequest<uint[]>, PlayerLevelRequest, IServiceRequest, IAnswerOnComplete<uint[]>
{
    private const byte PlayerLevelParameter = 1;

    public LoadPlayerLevelRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.LoadPlayerLevel;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    protected override uint[] ParseResponse(OperationResponse response)
    {
        return new uint[] { Convert.ToUInt32(response.Parameters[PlayerLevelParameter]) };
    }
}
