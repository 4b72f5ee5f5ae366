internal sealed class HistoryMetadata
{
    public readonly float timeStamp;

    public HistoryMetadata(float timeStamp)
    {
        this.timeStamp = timeStamp;
    }
}
