using NetworkEvents;
using Svelto.Command;

internal sealed class LocalNetworkEventDispatcher : NetworkEventDispatcher3
{
    private readonly CommandDispatcher2 _commandDispatcher = new CommandDispatcher2();

    public void RegisterHandler(NetworkEvent networkEvent, ICommand command)
    {
        _commandDispatcher.Dispatch(networkEvent, command);
    }

    public void RegisterHandler<T>(NetworkEvent networkEvent, ICommand command) where T : SerializableBase
    {
        _commandDispatcher.Dispatch(networkEvent, command);
    }

    public void OnPlayerIndexChanged(NetworkEvent networkEvent, int playerIndex, SerializableBase data)
    {
        Deliver(networkEvent, data);
    }

    public void OnIntArrayUpdated(NetworkEvent networkEvent, int[] values, SerializableBase data)
    {
        Deliver(networkEvent, data);
    }

    public void OnSimpleEvent(NetworkEvent networkEvent, SerializableBase data)
    {
        Deliver(networkEvent, data);
    }

    public void OnSlotIndexChanged(NetworkEvent networkEvent, int slotIndex, SerializableBase data)
    {
        Deliver(networkEvent, data);
    }

    public void OnLevelIndexChanged(NetworkEvent networkEvent, int levelIndex, SerializableBase data)
    {
        Deliver(networkEvent, data);
    }

    public void OnIntArrayReceived(NetworkEvent networkEvent, int[] values, SerializableBase data)
    {
        Deliver(networkEvent, data);
    }

    public void OnSimpleEventReceived(NetworkEvent networkEvent, SerializableBase data)
    {
        Deliver(networkEvent, data);
    }

    public void OnRankIndexChanged(NetworkEvent networkEvent, int rankIndex, SerializableBase data)
    {
        Deliver(networkEvent, data);
    }

    public void SendPayload<T>(NetworkEvent networkEvent, T payload, byte[] data)
    {
        Deliver(networkEvent, payload as SerializableBase);
    }

    private void Deliver(NetworkEvent networkEvent, SerializableBase data)
    {
        if (data == null)
        {
            _commandDispatcher.Broadcast(networkEvent);
        }
        else
        {
            _commandDispatcher.Broadcast(networkEvent, new object[] { data });
        }
    }
}
