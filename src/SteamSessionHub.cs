using Steamworks;

internal sealed class SteamSessionHub
{
    private static readonly SteamSessionHub _instance = new SteamSessionHub();

    public static SteamSessionHub GetSteamRetrieval()
    {
        return _instance;
    }

    public bool CanSteamBeUsed()
    {
        return SteamUser.GetSteamID() != CSteamID.Nil;
    }
}
