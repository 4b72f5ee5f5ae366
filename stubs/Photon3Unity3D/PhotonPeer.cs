// Stand-in for the Photon client's PhotonPeer: registers custom types for the encoding, connects over TCP to the game server stand-in at the GAME_SERVER_ADDRESS setting (keeping the code's address as ServerAddress), sends operations, and hands the responses, events and status changes that a background reader queues to its listener when serviced.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Photon.Enums;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        private readonly object _sync = new object();
        private readonly object _sendSync = new object();
        private readonly Queue<Action> _incoming = new Queue<Action>();
        private readonly Queue<byte[]> _outgoing = new Queue<byte[]>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private TcpClient _client;
        private NetworkStream _stream;
        private int _generation;
        private long _lastPingSent;
        private volatile PeerStateValue _peerState = PeerStateValue.Disconnected;
        private volatile int _roundTripTime;

        public PhotonPeer(ConnectionProtocol protocolType)
        {
            UsedProtocol = protocolType;
            DebugOut = DebugLevel.ERROR;
            DisconnectTimeout = 10000;
            TimePingInterval = 1000;
        }

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) : this(protocolType)
        {
            Listener = listener;
        }

        public IPhotonPeerListener Listener { get; set; }

        public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
        {
            return Protocol.TryRegisterType(customType, code, serializeMethod, constructor);
        }

        public ConnectionProtocol UsedProtocol { get; private set; }

        public DebugLevel DebugOut { get; set; }

        private string _applicationName;

        public string ServerAddress { get; set; }

        public int DisconnectTimeout { get; set; }

        public int TimePingInterval { get; set; }

        public PeerStateValue PeerState
        {
            get { return _peerState; }
        }

        public int RoundTripTime
        {
            get { return _roundTripTime; }
        }

        public virtual bool Connect(string serverAddress, string applicationName)
        {
            int generation;
            lock (_sync)
            {
                if (_peerState != PeerStateValue.Disconnected)
                {
                    Report(DebugLevel.WARNING, "Connect() ignored: the peer is " + _peerState + ".");
                    return false;
                }
                ServerAddress = serverAddress;
                _applicationName = applicationName;
                _peerState = PeerStateValue.Connecting;
                _outgoing.Clear();
                generation = ++_generation;
            }
            Thread thread = new Thread(() => Run(generation));
            thread.IsBackground = true;
            thread.Name = "PhotonPeer " + serverAddress;
            thread.Start();
            return true;
        }

        public virtual void Disconnect()
        {
            lock (_sync)
            {
                if (_peerState == PeerStateValue.Disconnected || _peerState == PeerStateValue.Disconnecting)
                {
                    return;
                }
                _generation++;
                CloseSocket();
                _peerState = PeerStateValue.Disconnecting;
                _incoming.Enqueue(Disconnected);
            }
        }

        public virtual void Service()
        {
            while (DispatchIncomingCommands())
            {
            }
            while (SendOutgoingCommands())
            {
            }
        }

        public virtual bool DispatchIncomingCommands()
        {
            Action action;
            lock (_sync)
            {
                if (_incoming.Count == 0)
                {
                    return false;
                }
                action = _incoming.Dequeue();
            }
            action();
            return true;
        }

        public virtual bool SendOutgoingCommands()
        {
            byte[][] frames;
            NetworkStream stream;
            int generation;
            lock (_sync)
            {
                if (_peerState != PeerStateValue.Connected || _stream == null)
                {
                    return false;
                }
                long now = _clock.ElapsedMilliseconds;
                if (TimePingInterval > 0 && now - _lastPingSent >= TimePingInterval)
                {
                    _outgoing.Enqueue(Protocol.Frame(new object[] { (byte)MessageKind.Ping, now }));
                    _lastPingSent = now;
                }
                if (_outgoing.Count == 0)
                {
                    return false;
                }
                frames = _outgoing.ToArray();
                _outgoing.Clear();
                stream = _stream;
                generation = _generation;
            }
            try
            {
                lock (_sendSync)
                {
                    foreach (byte[] frame in frames)
                    {
                        stream.Write(frame, 0, frame.Length);
                    }
                    stream.Flush();
                }
            }
            catch (Exception exception)
            {
                Fail(generation, StatusCode.SendError, exception);
            }
            return false;
        }

        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId = 0, bool encrypt = false)
        {
            OperationRequest request = new OperationRequest();
            request.OperationCode = customOpCode;
            request.Parameters = customOpParameters;
            return OpCustom(request, sendReliable, channelId, encrypt);
        }

        public virtual bool OpCustom(OperationRequest operationRequest, bool sendReliable, byte channelId, bool encrypt)
        {
            if (operationRequest == null)
            {
                throw new ArgumentNullException("operationRequest");
            }
            if (_peerState != PeerStateValue.Connected)
            {
                Report(DebugLevel.ERROR, "Cannot send operation " + operationRequest.OperationCode + ": the peer is " + _peerState + ".");
                return false;
            }
            Dictionary<byte, object> parameters = operationRequest.Parameters ?? new Dictionary<byte, object>();
            byte[] frame = Protocol.Frame(new object[] { (byte)MessageKind.OperationRequest, operationRequest.OperationCode, parameters });
            lock (_sync)
            {
                if (_peerState != PeerStateValue.Connected)
                {
                    return false;
                }
                _outgoing.Enqueue(frame);
            }
            return true;
        }

        public virtual bool SendOperation(byte operationCode, Dictionary<byte, object> operationParameters, SendOptions sendOptions)
        {
            return OpCustom(operationCode, operationParameters, sendOptions.Reliability, sendOptions.Channel, sendOptions.Encrypt);
        }

        private void Run(int generation)
        {
            TcpClient client = null;
            NetworkStream stream;
            try
            {
                IPEndPoint endPoint = GameServerSetting.EndPoint;
                client = new TcpClient(endPoint.AddressFamily);
                client.NoDelay = true;
                client.Connect(endPoint);
                stream = client.GetStream();
                Protocol.WriteFrame(stream, new object[] { (byte)MessageKind.Application, _applicationName ?? string.Empty });
            }
            catch (Exception exception)
            {
                if (client != null)
                {
                    client.Dispose();
                }
                Fail(generation, StatusCode.ExceptionOnConnect, exception);
                return;
            }
            lock (_sync)
            {
                if (generation != _generation)
                {
                    client.Dispose();
                    return;
                }
                _client = client;
                _stream = stream;
                _lastPingSent = _clock.ElapsedMilliseconds;
                _incoming.Enqueue(Connected);
            }
            try
            {
                while (true)
                {
                    object[] message = Protocol.ReadFrame(stream);
                    if (message == null)
                    {
                        Fail(generation, StatusCode.DisconnectByServer, null);
                        return;
                    }
                    Receive(generation, message);
                }
            }
            catch (Exception exception)
            {
                Fail(generation, StatusCode.ExceptionOnReceive, exception);
            }
        }

        private void Receive(int generation, object[] message)
        {
            switch ((MessageKind)(byte)message[0])
            {
                case MessageKind.OperationResponse:
                    OperationResponse response = new OperationResponse();
                    response.OperationCode = (byte)message[1];
                    response.ReturnCode = (short)message[2];
                    response.DebugMessage = (string)message[3];
                    response.Parameters = (Dictionary<byte, object>)message[4] ?? new Dictionary<byte, object>();
                    Enqueue(generation, () =>
                    {
                        if (Listener != null)
                        {
                            Listener.OnOperationResponse(response);
                        }
                    });
                    break;
                case MessageKind.Event:
                    EventData eventData = new EventData();
                    eventData.Code = (byte)message[1];
                    eventData.Parameters = (Dictionary<byte, object>)message[2] ?? new Dictionary<byte, object>();
                    Enqueue(generation, () =>
                    {
                        if (Listener != null)
                        {
                            Listener.OnEvent(eventData);
                        }
                    });
                    break;
                case MessageKind.Pong:
                    _roundTripTime = (int)Math.Max(0L, _clock.ElapsedMilliseconds - (long)message[1]);
                    break;
                default:
                    throw new InvalidDataException("Unexpected message kind " + message[0] + " from the server.");
            }
        }

        private void Enqueue(int generation, Action action)
        {
            lock (_sync)
            {
                if (generation == _generation)
                {
                    _incoming.Enqueue(action);
                }
            }
        }

        private void Fail(int generation, StatusCode statusCode, Exception exception)
        {
            lock (_sync)
            {
                if (generation != _generation)
                {
                    return;
                }
                _generation++;
                CloseSocket();
                _peerState = PeerStateValue.Disconnecting;
                string text = exception == null ? statusCode.ToString() : statusCode + ": " + exception.Message;
                _incoming.Enqueue(() =>
                {
                    Report(DebugLevel.ERROR, text);
                    Notify(statusCode);
                });
                _incoming.Enqueue(Disconnected);
            }
        }

        private void Connected()
        {
            if (_peerState != PeerStateValue.Connecting)
            {
                return;
            }
            _peerState = PeerStateValue.Connected;
            Notify(StatusCode.Connect);
        }

        private void Disconnected()
        {
            _peerState = PeerStateValue.Disconnected;
            Notify(StatusCode.Disconnect);
        }

        private void CloseSocket()
        {
            _outgoing.Clear();
            if (_client != null)
            {
                _client.Dispose();
            }
            _client = null;
            _stream = null;
        }

        private void Notify(StatusCode statusCode)
        {
            if (Listener != null)
            {
                Listener.OnStatusChanged(statusCode);
            }
        }

        private void Report(DebugLevel level, string message)
        {
            if (Listener != null && level <= DebugOut)
            {
                Listener.DebugReturn(level, message);
            }
        }
    }
}
