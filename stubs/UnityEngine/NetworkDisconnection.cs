// Stand-in for the engine's NetworkDisconnection: how a legacy network connection ended.
namespace UnityEngine
{
    public enum NetworkDisconnection
    {
        LostConnection = 20,
        Disconnected = 19
    }
}
