using Bolt;

internal sealed class pv : AimPointSink
{
    private byte[] _latestSnapshot;

    public void SetSnapshot(RigidbodySnapshot data)
    {
        if (!BoltNetwork.isConnected)
        {
            return;
        }
        _latestSnapshot = data.Serialize();
    }
}
