// Stand-in for the battle server: listens on 127.0.0.1 at the BATTLE_SERVER_ADDRESS setting for the engine's legacy network, takes the client's remote calls and, on a connection and after each event that the client sends (ReceiveEventFromClient), makes the remote calls that battle.json beside it keeps for it; no rules of the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public sealed class BattleServer : IDisposable
{
    public const string DataFileName = "battle.json";

    private readonly object _sync = new object();
    private readonly List<TcpClient> _clients = new List<TcpClient>();
    private readonly IPEndPoint _endPoint;
    private readonly string _dataPath;
    private TcpListener _listener;
    private Thread _acceptThread;
    private BattleData _data;

    public BattleServer() : this(null, null)
    {
    }

    public BattleServer(string address, string dataPath)
    {
        _endPoint = address == null ? BattleServerSetting.EndPoint : ExitGames.Client.Photon.GameServerSetting.Parse(address);
        if (!IPAddress.IsLoopback(_endPoint.Address))
        {
            throw new ArgumentException("The battle server stand-in listens on this machine only (127.0.0.1), not on " + _endPoint.Address + ".");
        }
        _dataPath = dataPath ?? Path.Combine(Path.GetDirectoryName(typeof(BattleServer).Assembly.Location), DataFileName);
    }

    public void Start()
    {
        lock (_sync)
        {
            if (_listener != null)
            {
                return;
            }
            _data = BattleData.Load(_dataPath);
            TcpListener listener = new TcpListener(_endPoint);
            listener.Start();
            _listener = listener;
            _acceptThread = new Thread(() => Accept(listener));
            _acceptThread.IsBackground = true;
            _acceptThread.Name = "BattleServer accept " + _endPoint;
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
            BattleData data;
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
            Thread thread = new Thread(() => Serve(client, data));
            thread.IsBackground = true;
            thread.Name = "BattleServer client " + client.Client.RemoteEndPoint;
            thread.Start();
        }
    }

    private void Serve(TcpClient client, BattleData data)
    {
        try
        {
            NetworkStream stream = client.GetStream();
            Call(stream, data.CallsAfter(BattleData.ConnectKey));
            object[] frame;
            while ((frame = RpcFrame.Read(stream)) != null)
            {
                if ((string)frame[0] == "ReceiveEventFromClient")
                {
                    Call(stream, data.CallsAfter(frame[1].ToString()));
                }
            }
        }
        catch (Exception exception) when (exception is IOException || exception is ObjectDisposedException || exception is InvalidDataException)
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

    private static void Call(Stream stream, object[][] calls)
    {
        foreach (object[] call in calls)
        {
            RpcFrame.Write(stream, (string)call[0], call[1..]);
        }
    }
}
