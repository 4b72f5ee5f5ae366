// Stand-in for the game's server: listens on 127.0.0.1 at the GAME_SERVER_ADDRESS setting and answers each operation with success and the parameters that responses.json beside it keeps for the operation code, in the table of the application that the client names on connecting when the file has one, then sends the events that the file keeps under "<code> events" for that operation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;
using Photon.Enums;

public sealed class GameServer : IDisposable
{
    public const string ResponsesFileName = "responses.json";

    private readonly object _sync = new object();
    private readonly List<TcpClient> _clients = new List<TcpClient>();
    private readonly IPEndPoint _endPoint;
    private readonly string _responsesPath;
    private TcpListener _listener;
    private Thread _acceptThread;
    private ResponseTable _responses;

    public GameServer() : this(null, null)
    {
    }

    public GameServer(string address, string responsesPath)
    {
        _endPoint = GameServerSetting.Parse(address ?? GameServerSetting.Address);
        if (!IPAddress.IsLoopback(_endPoint.Address))
        {
            throw new ArgumentException("The game server stand-in listens on this machine only (127.0.0.1), not on " + _endPoint.Address + ".");
        }
        _responsesPath = responsesPath ?? Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), ResponsesFileName);
    }

    public int Port
    {
        get
        {
            lock (_sync)
            {
                return _listener != null ? ((IPEndPoint)_listener.LocalEndpoint).Port : _endPoint.Port;
            }
        }
    }

    public string Address
    {
        get { return _endPoint.Address + ":" + Port; }
    }

    public bool IsRunning
    {
        get
        {
            lock (_sync)
            {
                return _listener != null;
            }
        }
    }

    public void Start()
    {
        lock (_sync)
        {
            if (_listener != null)
            {
                return;
            }
            _responses = ResponseTable.Load(_responsesPath);
            TcpListener listener = new TcpListener(_endPoint);
            listener.Start();
            _listener = listener;
            _acceptThread = new Thread(() => Accept(listener));
            _acceptThread.IsBackground = true;
            _acceptThread.Name = "GameServer accept " + Address;
            _acceptThread.Start();
        }
    }

    public void Stop()
    {
        Thread acceptThread;
        lock (_sync)
        {
            if (_listener == null)
            {
                return;
            }
            _listener.Stop();
            _listener = null;
            foreach (TcpClient client in _clients)
            {
                client.Dispose();
            }
            _clients.Clear();
            acceptThread = _acceptThread;
            _acceptThread = null;
        }
        acceptThread.Join();
    }

    public void Dispose()
    {
        Stop();
    }

    private void Accept(TcpListener listener)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (SocketException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (InvalidOperationException)
            {
                return;
            }
            ResponseTable responses;
            lock (_sync)
            {
                if (_listener != listener)
                {
                    client.Dispose();
                    return;
                }
                _clients.Add(client);
                responses = _responses;
            }
            client.NoDelay = true;
            Thread thread = new Thread(() => Serve(client, responses));
            thread.IsBackground = true;
            thread.Name = "GameServer client " + client.Client.RemoteEndPoint;
            thread.Start();
        }
    }

    private void Serve(TcpClient client, ResponseTable responses)
    {
        try
        {
            NetworkStream stream = client.GetStream();
            while (true)
            {
                object[] message = Protocol.ReadFrame(stream);
                if (message == null)
                {
                    return;
                }
                switch ((MessageKind)(byte)message[0])
                {
                    case MessageKind.OperationRequest:
                        byte operationCode = (byte)message[1];
                        Protocol.WriteFrame(stream, new object[] { (byte)MessageKind.OperationResponse, operationCode, (short)0, null, responses.AnswerTo(operationCode, (Dictionary<byte, object>)message[2]) });
                        foreach (KeyValuePair<byte, Dictionary<byte, object>> sent in responses.EventsAfter(operationCode, (Dictionary<byte, object>)message[2]))
                        {
                            Protocol.WriteFrame(stream, new object[] { (byte)MessageKind.Event, sent.Key, sent.Value });
                        }
                        break;
                    case MessageKind.Application:
                        responses = responses.For((string)message[1]);
                        break;
                    case MessageKind.Ping:
                        Protocol.WriteFrame(stream, new object[] { (byte)MessageKind.Pong, message[1] });
                        break;
                }
            }
        }
        catch (IOException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
        catch (InvalidCastException)
        {
        }
        finally
        {
            lock (_sync)
            {
                _clients.Remove(client);
            }
            client.Dispose();
        }
    }
}
