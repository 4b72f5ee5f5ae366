// Stand-in for the Photon client's StatusCode: the status changes a peer hands to its listener.
namespace ExitGames.Client.Photon
{
    public enum StatusCode
    {
        ExceptionOnConnect = 1023,
        Connect = 1024,
        Disconnect = 1025,
        Exception = 1026,
        SendError = 1030,
        ExceptionOnReceive = 1039,
        DisconnectByServer = 1041
    }
}
