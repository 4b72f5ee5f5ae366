/*
 * Turns connection lifecycle calls into NetworkEvent broadcasts on a shared dispatcher, logging a
 * resolved message after each one. Connect runs the whole sequence in a single call:
 * connecting-to-server and connecting-to-room events, the connected-to-server notice, then a
 * connected-to-room report with player index 255 sent to the room dispatcher. Disconnect routes
 * through OnDisconnected, so both raise the same event.
 */
using NetworkEvents;

internal sealed class NetworkConnectionHandler : IConnectionStatusHandlerClient, INetworkConnectionClient
{
    private NetworkEventDispatcher2 _eventQueue;

    private NetworkEventDispatcher3 _roomEvents;

    public NetworkConnectionHandler(NetworkEventDispatcher2 eventQueue, NetworkEventDispatcher3 roomEvents)
    {
        _eventQueue = eventQueue;
        _roomEvents = roomEvents;
    }

    public void Connect(string host, int port)
    {
        // Both connecting events go out before any connected event, so listeners see the
        // connecting state first.
        _eventQueue.Broadcast<NetworkEvent>(NetworkEvent.OnConnectingToServer, new object[0]);
        _eventQueue.Broadcast<NetworkEvent>(NetworkEvent.OnConnectingToRoom, new object[0]);
        Utility.Console.Log(StringResolver.ResolveString(1518543795));
        // The connected-to-server broadcast happens here, synchronously, before the room report
        // below.
        NotifyServerConnected();
        // The serializer and the index argument both carry 255.
        ByteValueSerializer serializer = new ByteValueSerializer(255);
        _roomEvents.OnPlayerIndexChanged(NetworkEvent.OnConnectedToRoom, 255, serializer);
    }

    public void Disconnect()
    {
        // Delegates so an explicit disconnect and a reported one raise the same event and log.
        OnDisconnected();
    }

    public void NotifyServerConnected()
    {
        _eventQueue.Broadcast<NetworkEvent>(NetworkEvent.OnConnectedToServer, new object[0]);
        Utility.Console.Log(StringResolver.ResolveString(1518543791));
    }

    public void OnConnectionFailed(string reason)
    {
        // The failure reason is the only payload element; the other broadcasts send an empty
        // array.
        _eventQueue.Broadcast<NetworkEvent>(NetworkEvent.OnFailedToConnectToServer, new object[] { reason });
        Utility.Console.Log(StringResolver.ResolveString(1518543745));
    }

    public void OnConnectionLost()
    {
        _eventQueue.Broadcast<NetworkEvent>(NetworkEvent.OnConnectionLost, new object[0]);
        Utility.Console.Log(StringResolver.ResolveString(1518543737));
    }

    public void OnDisconnected()
    {
        _eventQueue.Broadcast<NetworkEvent>(NetworkEvent.OnDisconnectedFromServer, new object[0]);
        Utility.Console.Log(StringResolver.ResolveString(1518543703));
    }
}
