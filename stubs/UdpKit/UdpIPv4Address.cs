// Stand-in for UdpKit's UdpIPv4Address: an IPv4 address held as four bytes, parsed from and printed as dotted text; no socket behind it.
using System;

namespace UdpKit
{
    public struct UdpIPv4Address
    {
        private readonly byte _byte0;
        private readonly byte _byte1;
        private readonly byte _byte2;
        private readonly byte _byte3;

        public UdpIPv4Address(byte byte0, byte byte1, byte byte2, byte byte3)
        {
            _byte0 = byte0;
            _byte1 = byte1;
            _byte2 = byte2;
            _byte3 = byte3;
        }

        public static UdpIPv4Address Localhost
        {
            get { return new UdpIPv4Address(127, 0, 0, 1); }
        }

        public static UdpIPv4Address Parse(string address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            string trimmed = address.Trim();
            if (string.Equals(trimmed, "localhost", StringComparison.OrdinalIgnoreCase))
            {
                return Localhost;
            }
            string[] parts = trimmed.Split('.');
            if (parts.Length != 4)
            {
                throw new FormatException("Not an IPv4 address: " + address);
            }
            byte[] bytes = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                if (!byte.TryParse(parts[i], out bytes[i]))
                {
                    throw new FormatException("Not an IPv4 address: " + address);
                }
            }
            return new UdpIPv4Address(bytes[0], bytes[1], bytes[2], bytes[3]);
        }

        public override string ToString()
        {
            return _byte0 + "." + _byte1 + "." + _byte2 + "." + _byte3;
        }
    }
}
