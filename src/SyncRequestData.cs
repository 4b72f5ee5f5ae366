internal sealed class SyncRequestData
{
    public readonly byte[] wfd;
    public readonly gp wfe;

    public SyncRequestData(byte[] data, gp format)
    {
        wfd = data;
        wfe = format;
    }
}
