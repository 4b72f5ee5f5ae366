using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class GetGameClientSettingsRequest : QuitOnFailureRequest<ServerInfoResponse>, GetServerInfoRequest, IServiceRequest, IAnswerOnComplete<ServerInfoResponse>
{
    private const byte CpuDesignNoiseRatioParameter = 1;
    private const byte ObjectPhysicsLimitParameter = 2;
    private const byte FireAngleThresholdParameter = 3;

    public GetGameClientSettingsRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518565815), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.GetGameClientSettings;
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
        if (GameCache.serverInfo != null)
        {
            if (GetAnswer() != null && GetAnswer().succeed != null)
            {
                GetAnswer().succeed(GameCache.serverInfo);
            }
        }
        else
        {
            base.Execute();
        }
    }

    protected override ServerInfoResponse ParseResponse(OperationResponse response)
    {
        GameCache.serverInfo = new ServerInfoResponse(
            Convert.ToSingle(response.Parameters[CpuDesignNoiseRatioParameter]),
            Convert.ToSingle(response.Parameters[ObjectPhysicsLimitParameter]),
            Convert.ToSingle(response.Parameters[FireAngleThresholdParameter]));
        return GameCache.serverInfo;
    }
}
