// Stand-in for Steamworks.NET's SteamUser: the signed-in Steam user; here nobody is signed in, so the id is nil and no ticket is issued.
namespace Steamworks
{
    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return CSteamID.Nil;
        }

        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            pcbTicket = 0U;
            return HAuthTicket.Invalid;
        }
    }
}
