// Stand-in setting shared by the Photon client stand-in and the game server stand-in: the address on this machine where the game server stand-in listens (GAME_SERVER_ADDRESS, default 127.0.0.1:5055).
using System;
using System.Globalization;
using System.Net;

namespace ExitGames.Client.Photon
{
    public static class GameServerSetting
    {
        public const string VariableName = "GAME_SERVER_ADDRESS";

        public const string DefaultAddress = "127.0.0.1:5055";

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
            get { return Parse(Address); }
        }

        public static IPEndPoint Parse(string address)
        {
            int colon = address.LastIndexOf(':');
            if (colon <= 0 || colon == address.Length - 1)
            {
                throw new FormatException("Expected host:port, got '" + address + "'.");
            }
            string host = address.Substring(0, colon).Trim('[', ']');
            int port = int.Parse(address.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture);
            if (port > IPEndPoint.MaxPort)
            {
                throw new FormatException("Port out of range in '" + address + "'.");
            }
            IPAddress ip;
            if (host == "localhost")
            {
                ip = IPAddress.Loopback;
            }
            else if (!IPAddress.TryParse(host, out ip))
            {
                throw new FormatException("Expected an IP address in '" + address + "'.");
            }
            return new IPEndPoint(ip, port);
        }
    }
}
