// Stand-in for the engine's legacy Network: there is no network, so a connection attempt fails on the next frame with OnFailedToConnect sent to every script.
namespace UnityEngine
{
    public sealed class Network
    {
        public static NetworkPeerType peerType { get; private set; }

        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(); }
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            peerType = NetworkPeerType.Connecting;
            EngineLoop.Post(FailConnection);
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect()
        {
            peerType = NetworkPeerType.Disconnected;
        }

        internal static void ResetState()
        {
            peerType = NetworkPeerType.Disconnected;
        }

        private static void FailConnection()
        {
            if (peerType != NetworkPeerType.Connecting)
            {
                return;
            }
            peerType = NetworkPeerType.Disconnected;
            EngineLoop.SendToAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
        }
    }
}
