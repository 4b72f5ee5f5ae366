/*
 * Client-side connection to a game server over Photon Bolt. Connect stores the host endpoint,
 * dispatches the connecting events and launches the Bolt client. Bolt then calls BoltStartDone,
 * which connects to the stored endpoint. Disconnect dispatches the disconnect events and then
 * drops the server connection. eventDispatcher must be set before either call.
 */
using System;
using Bolt;
using UdpKit;

public sealed class NetworkConnectionClientBolt : GlobalEventListener, INetworkConnectionClient
{
    private string _hostIp;
    private int _hostPort;
    private NetworkEventDispatcher2 _eventDispatcher;

    internal NetworkEventDispatcher2 eventDispatcher
    {
        set
        {
            this._eventDispatcher = value;
        }
    }

    public void Connect(string ip, int port)
    {
        // Does nothing while already connected. The address is only stored here, because the
        // connection is opened later in BoltStartDone.
        if (BoltNetwork.isConnected)
        {
            return;
        }
        this._hostIp = ip;
        this._hostPort = port;
        this._eventDispatcher.Broadcast<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnConnectingToServer);
        this._eventDispatcher.Broadcast<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnConnectingToRoom);
        Utility.Console.Log("NetworkConnectionClientBolt.Connect connecting to ip: " + ip + ':' + port.ToString());
        BoltLauncher.StartClient();
    }

    public void Disconnect()
    {
        // Does nothing when not connected. All disconnect events are dispatched before the
        // connection is dropped, so listeners run while it still exists.
        if (!BoltNetwork.isConnected)
        {
            return;
        }
        this._eventDispatcher.Broadcast<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnDisconnectingFromRoom);
        this._eventDispatcher.Broadcast<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnDisconnectedFromRoom);
        this._eventDispatcher.Broadcast<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnDisconnectingFromServer);
        Utility.Console.Log("NetworkConnectionClientBolt.Disconnect disconnecting.");
        BoltNetwork.server.Disconnect();
    }

    public override void BoltStartDone()
    {
        Utility.Console.Log("NetworkConnectionClientBolt.BoltStartDone ");
        string str = this._hostIp + ':' + this._hostPort;
        Utility.Console.Log("NetworkConnectionClientBolt.BoltStartDone Bolt client started. Connecting on: " + str);
        BoltNetwork.Connect(UdpEndPoint.Parse(str));
    }
}
