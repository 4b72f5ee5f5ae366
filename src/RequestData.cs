internal sealed class RequestData
{
    private readonly byte[] _payload;

    public RequestData(byte[] payload)
    {
        _payload = payload;
    }

    public RequestData(RequestData other)
    {
        _payload = other._payload == null ? null : (byte[])other._payload.Clone();
    }

    public byte[] aesa()
    {
        return _payload;
    }
}
