/*
 * Reads the local player's IP address from Unity's Network.player and compares it with a given
 * address by exact, case-sensitive string comparison.
 */
using UnityEngine;

public static class NetworkIpInfo
{
    public static bool IsMe(string ipAddress)
    {
        string myIp = Network.player.ipAddress;
        return (string.Compare(myIp, ipAddress) == 0);
    }

    public static string GetMyIp()
    {
        string myIp = Network.player.ipAddress;
        return myIp;
    }
}
