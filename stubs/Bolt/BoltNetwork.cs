// Stand-in for Bolt's BoltNetwork: whether a connection is up, the client's connection to the server, and connecting to the in-process server.
using BoltInternal;
using UdpKit;

public static class BoltNetwork
{
    public static bool isConnected
    {
        get { return BoltCore.IsConnected; }
    }

    public static BoltConnection server
    {
        get { return BoltCore.Server; }
    }

    public static void Connect(UdpEndPoint endpoint)
    {
        BoltCore.Connect(endpoint);
    }
}
