internal sealed class QualityLevelDataResponse
{
    public readonly float downloadSpeedKbps;
    public readonly int ping;

    public QualityLevelDataResponse(float downloadSpeedKbps, int ping)
    {
        this.downloadSpeedKbps = downloadSpeedKbps;
        this.ping = ping;
    }
}
