using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class GetGameClientSettingsRequest : CachedRequest<ServerInfoResponse>, GetServerInfoRequest, IServiceRequest, IAnswerOnComplete<ServerInfoResponse>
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

    protected override bool TryGetCached(out ServerInfoResponse cached)
    {
        cached = GameCache.serverInfo;
        return cached != null;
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
