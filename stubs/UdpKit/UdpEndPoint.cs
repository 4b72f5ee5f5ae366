// Stand-in for UdpKit's UdpEndPoint: an IPv4 address and a port, parsed from "address:port" text; no socket is opened.
using System;

namespace UdpKit
{
    public struct UdpEndPoint
    {
        private readonly UdpIPv4Address _address;
        private readonly ushort _port;

        public UdpEndPoint(UdpIPv4Address address, ushort port)
        {
            _address = address;
            _port = port;
        }

        public UdpIPv4Address Address
        {
            get { return _address; }
        }

        public ushort Port
        {
            get { return _port; }
        }

        public static UdpEndPoint Parse(string endpoint)
        {
            if (endpoint == null)
            {
                throw new ArgumentNullException("endpoint");
            }
            int colon = endpoint.LastIndexOf(':');
            if (colon < 0)
            {
                return new UdpEndPoint(UdpIPv4Address.Parse(endpoint), 0);
            }
            ushort port;
            if (!ushort.TryParse(endpoint.Substring(colon + 1).Trim(), out port))
            {
                throw new FormatException("Not a port: " + endpoint);
            }
            return new UdpEndPoint(UdpIPv4Address.Parse(endpoint.Substring(0, colon)), port);
        }
    }
}
