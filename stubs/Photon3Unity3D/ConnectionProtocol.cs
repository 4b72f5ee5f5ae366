// Stand-in for the Photon client's ConnectionProtocol: the transport a peer is asked to use (the stand-in always uses TCP).
namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp = 0,
        Tcp = 1
    }
}
