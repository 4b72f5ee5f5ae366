// Stand-in for the engine's legacy Network: a client connection over TCP to the address given (on this machine, the battle server stand-in), remote calls sent and received as RpcFrame messages and handed to the network views on a frame; the connection messages (OnConnectedToServer, OnFailedToConnect, OnDisconnectedFromServer) go to every script on the frame after the change.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
    public sealed class Network
    {
        private static TcpClient _client;
        private static ConcurrentQueue<object[]> _received;
        private static volatile object _ended;

        public static NetworkPeerType peerType { get; private set; }

        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(); }
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            peerType = NetworkPeerType.Connecting;
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(IP, remotePort);
            }
            catch (SocketException)
            {
                client.Dispose();
                EngineLoop.Post(FailConnection);
                return NetworkConnectionError.NoError;
            }
            client.NoDelay = true;
            _client = client;
            _received = new ConcurrentQueue<object[]>();
            _ended = null;
            Thread reader = new Thread(() => Read(client, _received));
            reader.IsBackground = true;
            reader.Name = "Network " + IP + ":" + remotePort;
            reader.Start();
            EngineLoop.Post(CompleteConnection);
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect()
        {
            bool connected = peerType == NetworkPeerType.Client;
            Close();
            if (connected)
            {
                EngineLoop.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
            }
        }

        internal static void Send(string name, object[] args)
        {
            if (peerType != NetworkPeerType.Client)
            {
                return;
            }
            try
            {
                RpcFrame.Write(_client.GetStream(), name, args);
            }
            catch (IOException)
            {
                _ended = NetworkDisconnection.LostConnection;
            }
        }

        internal static void ResetState()
        {
            Close();
        }

        private static void Close()
        {
            peerType = NetworkPeerType.Disconnected;
            if (_client != null)
            {
                _client.Dispose();
                _client = null;
            }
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

        private static void CompleteConnection()
        {
            if (peerType != NetworkPeerType.Connecting)
            {
                return;
            }
            peerType = NetworkPeerType.Client;
            EngineLoop.SendToAll("OnConnectedToServer", null);
            EngineLoop.Post(Receive);
        }

        private static void Receive()
        {
            if (peerType != NetworkPeerType.Client)
            {
                return;
            }
            object[] frame;
            for (int count = _received.Count; count > 0 && _received.TryDequeue(out frame); count--)
            {
                NetworkView.Deliver((string)frame[0], frame[1..]);
            }
            if (_ended != null && _received.IsEmpty)
            {
                Close();
                EngineLoop.SendToAll("OnDisconnectedFromServer", _ended);
                return;
            }
            EngineLoop.Post(Receive);
        }

        private static void Read(TcpClient client, ConcurrentQueue<object[]> received)
        {
            NetworkDisconnection ended = NetworkDisconnection.Disconnected;
            try
            {
                object[] frame;
                while ((frame = RpcFrame.Read(client.GetStream())) != null)
                {
                    received.Enqueue(frame);
                }
            }
            catch (Exception exception) when (exception is IOException || exception is ObjectDisposedException || exception is InvalidOperationException)
            {
                ended = NetworkDisconnection.LostConnection;
            }
            if (_client == client)
            {
                _ended = ended;
            }
        }
    }
}
