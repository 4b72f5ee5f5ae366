// Stand-in for Bolt's BoltLauncher: starts the in-process server and client and shuts both down.
using BoltInternal;

public static class BoltLauncher
{
    public static void StartServer(int port)
    {
        BoltCore.StartServer(port);
    }

    public static void StartClient()
    {
        BoltCore.StartClient();
    }

    public static void Shutdown()
    {
        BoltCore.Shutdown();
    }
}
