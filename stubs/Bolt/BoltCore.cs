// Stand-in for the library's BoltInternal namespace: the in-process core holding the global listeners, the server that accepts connections and the client's connection to it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Bolt;
using UdpKit;

namespace BoltInternal
{
    internal static class BoltCore
    {
        private static readonly List<GlobalEventListener> _listeners = new List<GlobalEventListener>();
        private static readonly List<BoltConnection> _acceptedConnections = new List<BoltConnection>();
        private static bool _serverRunning;
        private static ushort _nextClientPort = 49152;
        private static bool _clientRunning;
        private static BoltConnection _server;

        internal static BoltConnection Server
        {
            get { return _server; }
        }

        internal static bool IsConnected
        {
            get { return _server != null || _acceptedConnections.Count > 0; }
        }

        internal static void AddListener(GlobalEventListener listener)
        {
            if (!_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        internal static void RemoveListener(GlobalEventListener listener)
        {
            _listeners.Remove(listener);
        }

        internal static void StartServer(int port)
        {
            if (port < 0 || port > ushort.MaxValue)
            {
                throw new ArgumentOutOfRangeException("port");
            }
            _serverRunning = true;
        }

        internal static void StartClient()
        {
            _clientRunning = true;
            foreach (GlobalEventListener listener in _listeners.ToArray())
            {
                listener.BoltStartDone();
            }
        }

        internal static void Connect(UdpEndPoint endpoint)
        {
            if (!_clientRunning)
            {
                throw new InvalidOperationException("BoltNetwork.Connect needs a started client");
            }
            if (_server != null)
            {
                return;
            }
            if (!_serverRunning)
            {
                foreach (GlobalEventListener listener in _listeners.ToArray())
                {
                    listener.ConnectFailed(endpoint, null);
                }
                return;
            }
            long started = Stopwatch.GetTimestamp();
            BoltConnection toServer = new BoltConnection(endpoint);
            BoltConnection accepted = new BoltConnection(new UdpEndPoint(UdpIPv4Address.Localhost, NextClientPort()));
            toServer.Pair(accepted);
            _acceptedConnections.Add(accepted);
            _server = toServer;
            float roundTrip = (float)Stopwatch.GetElapsedTime(started).TotalSeconds;
            toServer.PingNetwork = roundTrip;
            accepted.PingNetwork = roundTrip;
        }

        internal static void Disconnect(BoltConnection connection)
        {
            if (connection.IsClosed)
            {
                return;
            }
            BoltConnection twin = connection.Twin;
            connection.Close();
            _acceptedConnections.Remove(connection);
            if (twin != null)
            {
                twin.Close();
                _acceptedConnections.Remove(twin);
            }
            if (_server != null && (_server == connection || _server == twin))
            {
                BoltConnection lost = _server;
                _server = null;
                foreach (GlobalEventListener listener in _listeners.ToArray())
                {
                    listener.Disconnected(lost);
                }
            }
        }

        internal static void Shutdown()
        {
            if (!_serverRunning && !_clientRunning)
            {
                return;
            }
            List<Action> doneCallbacks = new List<Action>();
            foreach (GlobalEventListener listener in _listeners.ToArray())
            {
                listener.BoltShutdownBegin(doneCallbacks.Add);
            }
            if (_server != null)
            {
                Disconnect(_server);
            }
            foreach (BoltConnection connection in _acceptedConnections.ToArray())
            {
                Disconnect(connection);
            }
            _serverRunning = false;
            _clientRunning = false;
            foreach (Action done in doneCallbacks)
            {
                done();
            }
        }

        private static ushort NextClientPort()
        {
            ushort port = _nextClientPort;
            _nextClientPort = port == ushort.MaxValue ? (ushort)49152 : (ushort)(port + 1);
            return port;
        }
    }
}
