// Stand-in for the engine's NetworkPlayer: this machine on the legacy network, with its addresses.
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
    public struct NetworkPlayer
    {
        public string ipAddress
        {
            get
            {
                foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return address.ToString();
                    }
                }
                return IPAddress.Loopback.ToString();
            }
        }

        public string externalIP
        {
            get { return "UNASSIGNED_SYSTEM_ADDRESS"; }
        }
    }
}
