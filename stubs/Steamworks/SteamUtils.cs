// Stand-in for Steamworks.NET's SteamUtils: Steam is not running, so its in-game overlay is never enabled.
namespace Steamworks
{
    public static class SteamUtils
    {
        public static bool IsOverlayEnabled()
        {
            return false;
        }
    }
}
