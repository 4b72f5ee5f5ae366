/*
 * Opens and closes the match-server connection through Unity's legacy Network API, announcing each
 * step on the event dispatcher first so that listeners react before the connection changes.
 * SetNetworkEventBus must be called before Connect or Disconnect, since both dispatch through it.
 */
using UnityEngine;

sealed class NetworkConnection : INetworkConnectionClient
{
    public void SetNetworkEventBus(NetworkEventDispatcher2 dispatcher)
    {
        this.dispatcher = dispatcher;
    }

    NetworkEventDispatcher2 AskDispatcher()
    {
        return this.dispatcher;
    }

    /// <summary>
    /// Does nothing unless fully disconnected, so a second Connect while connecting or connected is
    /// ignored.
    /// </summary>
    public void Connect(string ipAddress, int port)
    {
        if (Network.peerType != NetworkPeerType.Disconnected)
        {
            return;
        }
        AskDispatcher().Broadcast(NetworkEvents.NetworkEvent.OnConnectingToServer);
        AskDispatcher().Broadcast(NetworkEvents.NetworkEvent.OnConnectingToRoom);
        Utility.Console.Log("[Network] Connecting to " + ipAddress + ":" + port);
        Network.Connect(ipAddress, port);
    }

    public void Disconnect()
    {
        if (Network.peerType == NetworkPeerType.Disconnected)
        {
            return;
        }
        AskDispatcher().Broadcast(NetworkEvents.NetworkEvent.OnDisconnectingFromRoom);
        AskDispatcher().Broadcast(NetworkEvents.NetworkEvent.OnDisconnectedFromRoom);
        AskDispatcher().Broadcast(NetworkEvents.NetworkEvent.OnDisconnectingFromServer);
        Utility.Console.Log("[Network] Disconnecting");
        Network.Disconnect();
    }

    NetworkEventDispatcher2 dispatcher;
}
