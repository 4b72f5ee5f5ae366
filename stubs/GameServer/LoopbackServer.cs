// Stand-in part shared by the game and battle server stand-ins: a TCP listener on this machine that loads its data file on start and serves each client on a thread of its own until it goes or the server stops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public abstract class LoopbackServer<TData> : IDisposable
{
    private readonly object _sync = new object();
    private readonly List<TcpClient> _clients = new List<TcpClient>();
    private readonly IPEndPoint _endPoint;
    private readonly string _name;
    private TcpListener _listener;
    private Thread _acceptThread;
    private TData _data;

    protected LoopbackServer(string name, IPEndPoint endPoint)
    {
        if (!IPAddress.IsLoopback(endPoint.Address))
        {
            throw new ArgumentException("The " + name + " stand-in listens on this machine only (127.0.0.1), not on " + endPoint.Address + ".");
        }
        _name = name;
        _endPoint = endPoint;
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

    protected abstract TData LoadData();

    protected abstract void Serve(NetworkStream stream, TData data);

    public void Start()
    {
        lock (_sync)
        {
            if (_listener != null)
            {
                return;
            }
            _data = LoadData();
            TcpListener listener = new TcpListener(_endPoint);
            listener.Start();
            _listener = listener;
            _acceptThread = new Thread(() => Accept(listener));
            _acceptThread.IsBackground = true;
            _acceptThread.Name = _name + " accept " + Address;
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
            catch (Exception exception) when (exception is SocketException || exception is ObjectDisposedException || exception is InvalidOperationException)
            {
                return;
            }
            TData data;
            lock (_sync)
            {
                if (_listener != listener)
                {
                    client.Dispose();
                    return;
                }
                _clients.Add(client);
                data = _data;
            }
            client.NoDelay = true;
            Thread thread = new Thread(() => ServeClient(client, data));
            thread.IsBackground = true;
            thread.Name = _name + " client " + client.Client.RemoteEndPoint;
            thread.Start();
        }
    }

    private void ServeClient(TcpClient client, TData data)
    {
        try
        {
            Serve(client.GetStream(), data);
        }
        catch (Exception exception) when (exception is IOException || exception is ObjectDisposedException || exception is InvalidCastException || exception is InvalidDataException)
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
