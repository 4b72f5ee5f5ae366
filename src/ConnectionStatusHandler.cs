using NetworkEvents;

internal sealed class ConnectionStatusHandler : IConnectionStatusHandlerClient
{
    private readonly NetworkEventDispatcher2 _eventDispatcher;
    private readonly IEffectsPool _environment;

    public ConnectionStatusHandler(NetworkEventDispatcher2 eventDispatcher, IEffectsPool environment)
    {
        _eventDispatcher = eventDispatcher;
        _environment = environment;
    }

    public void OnConnectionFailed(string reason)
    {
        Utility.Console.LogWarning(_environment.GetAddress() + ":" + _environment.GetPort() + " " + reason);
        _eventDispatcher.Broadcast<NetworkEvent>(NetworkEvent.OnFailedToConnectToServer, new object[] { reason });
    }

    public void OnConnectionLost()
    {
        _eventDispatcher.Broadcast<NetworkEvent>(NetworkEvent.OnConnectionLost);
    }

    public void OnDisconnected()
    {
        _eventDispatcher.Broadcast<NetworkEvent>(NetworkEvent.OnDisconnectedFromServer);
    }
}
