// Stand-in setting shared by the game server stand-in, whose lobby event names it ({"host of": "BATTLE_SERVER_ADDRESS"}, {"port of": ...} in responses.json), and the battle server stand-in, which listens there: the address on this machine (BATTLE_SERVER_ADDRESS, default 127.0.0.1:27010).
using System;
using System.Net;
using ExitGames.Client.Photon;

public static class BattleServerSetting
{
    public const string VariableName = "BATTLE_SERVER_ADDRESS";

    public const string DefaultAddress = "127.0.0.1:27010";

    public static string Address
    {
        get
        {
            string value = Environment.GetEnvironmentVariable(VariableName);
            return string.IsNullOrWhiteSpace(value) ? DefaultAddress : value.Trim();
        }
    }

    public static IPEndPoint EndPoint
    {
        get { return GameServerSetting.Parse(Address); }
    }
}
