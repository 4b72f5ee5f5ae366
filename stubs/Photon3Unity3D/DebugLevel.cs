// Stand-in for the Photon client's DebugLevel: how much a peer reports through its listener's DebugReturn.
namespace ExitGames.Client.Photon
{
    public enum DebugLevel : byte
    {
        OFF = 0,
        ERROR = 1,
        WARNING = 2,
        INFO = 3,
        ALL = 5
    }
}
