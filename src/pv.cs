using Bolt;

internal sealed class pv : AimPointSink
{
    private byte[] _latestSnapshot;

    public byte[] LatestSnapshot
    {
        get { return _latestSnapshot; }
    }

    public void SetSnapshot(RigidbodySnapshot data)
    {
        if (!BoltNetwork.isConnected)
        {
            return;
        }
        _latestSnapshot = data.Serialize();
    }
}
