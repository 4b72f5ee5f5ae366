using System;
using ExitGames.Client.Photon;

internal sealed class GetQualityLevelDataRequest : QuitOnFailureRequest<QualityLevelDataResponse>, QualityLevelDataRequest
{
    private const byte DownloadSpeedParameterCode = 1;
    private const byte PingParameterCode = 2;

    public GetQualityLevelDataRequest() : base(StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.Error), StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.UnknownError), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return 104;
    }

    protected override QualityLevelDataResponse ParseResponse(OperationResponse response)
    {
        float downloadSpeedKbps = Convert.ToSingle(response.Parameters[DownloadSpeedParameterCode]);
        int ping = (int)response.Parameters[PingParameterCode];
        return new QualityLevelDataResponse(downloadSpeedKbps, ping);
    }
}
