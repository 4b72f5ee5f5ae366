// Stand-in for Bolt's BoltConnection: one end of an in-process connection between the client and the server, with its remote end point and round-trip time.
using BoltInternal;
using UdpKit;

public class BoltConnection
{
    private readonly UdpEndPoint _remoteEndPoint;
    private BoltConnection _twin;
    private bool _closed;

    internal BoltConnection(UdpEndPoint remoteEndPoint)
    {
        _remoteEndPoint = remoteEndPoint;
    }

    public UdpEndPoint RemoteEndPoint
    {
        get { return _remoteEndPoint; }
    }

    public float PingNetwork { get; internal set; }

    internal BoltConnection Twin
    {
        get { return _twin; }
    }

    internal bool IsClosed
    {
        get { return _closed; }
    }

    public void Disconnect()
    {
        BoltCore.Disconnect(this);
    }

    internal void Pair(BoltConnection twin)
    {
        _twin = twin;
        twin._twin = this;
    }

    internal void Close()
    {
        _closed = true;
    }
}
