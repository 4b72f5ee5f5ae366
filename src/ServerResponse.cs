internal sealed class ServerResponse
{
    public readonly byte[] data;

    public ServerResponse(byte[] data)
    {
        this.data = data;
    }
}
