// Stand-in for the Photon LoadBalancing RoomOptions: the settings of a room to join or create, held as given.
namespace ExitGames.Client.Photon.LoadBalancing
{
    public class RoomOptions
    {
        public bool IsVisible = true;

        public bool IsOpen = true;

        public byte MaxPlayers;

        public Hashtable CustomRoomProperties;
    }
}
