// Stand-in for the engine's NetworkPeerType: the legacy network's connection state.
namespace UnityEngine
{
    public enum NetworkPeerType
    {
        Disconnected = 0,
        Client = 2,
        Connecting = 3
    }
}
