// Stand-in for the Photon client's PeerStateValue: the connection state of a peer.
namespace ExitGames.Client.Photon
{
    public enum PeerStateValue : byte
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 3,
        Disconnecting = 4
    }
}
