using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class AvatarInfoRequest : CachedRequest<AvatarInfo>, AvatarSelectionRequest, IServiceRequest, IAnswerOnComplete<AvatarInfo>
{
    private const byte PresetIndexParameter = 129;
    private const byte UseCustomParameter = 130;
    private const byte CustomDataParameter = 131;
    private const byte CustomFormatParameter = 132;

    public AvatarInfoRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518562316), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.GetAvatarInfo;
    }

    protected override bool TryGetCached(out AvatarInfo cached)
    {
        cached = GameCache.aimState.HasValue ? new AvatarInfo(GameCache.aimState.Value, GameCache.syncRequest) : null;
        return GameCache.aimState.HasValue;
    }

    protected override AvatarInfo ParseResponse(OperationResponse response)
    {
        AimState selection = new AimState((bool)response.Parameters[UseCustomParameter], (int)response.Parameters[PresetIndexParameter]);
        object data;
        SyncRequestData customAvatarData = new SyncRequestData(null, default(gp));
        if (response.Parameters.TryGetValue(CustomDataParameter, out data) && data != null)
        {
            customAvatarData = new SyncRequestData((byte[])data, (gp)Convert.ToInt32(response.Parameters[CustomFormatParameter]));
        }
        GameCache.aimState = selection;
        GameCache.syncRequest = customAvatarData;
        return new AvatarInfo(selection, customAvatarData);
    }
}
