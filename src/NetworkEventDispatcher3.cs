/*
 * Adds per-event callbacks to the handler-registration and payload-sending contract. Each callback
 * takes a NetworkEvent and SerializableBase data, and most also take an int index or an int array.
 */
using NetworkEvents;
using Svelto.Command;

internal interface NetworkEventDispatcher3
{
    void RegisterHandler(NetworkEvent networkEvent, ICommand command);
    void RegisterHandler<T>(NetworkEvent networkEvent, ICommand command) where T : SerializableBase;
    void OnPlayerIndexChanged(NetworkEvent networkEvent, int playerIndex, SerializableBase data);
    /// <summary>
    /// Has the same signature as OnIntArrayReceived, so the two can be told apart only by name.
    /// </summary>
    void OnIntArrayUpdated(NetworkEvent networkEvent, int[] values, SerializableBase data);
    /// <summary>
    /// Has the same signature as OnSimpleEventReceived, so implementers must keep the two paths
    /// apart by name.
    /// </summary>
    void OnSimpleEvent(NetworkEvent networkEvent, SerializableBase data);
    void OnSlotIndexChanged(NetworkEvent networkEvent, int slotIndex, SerializableBase data);
    void OnLevelIndexChanged(NetworkEvent networkEvent, int levelIndex, SerializableBase data);
    void OnIntArrayReceived(NetworkEvent networkEvent, int[] values, SerializableBase data);
    void OnSimpleEventReceived(NetworkEvent networkEvent, SerializableBase data);
    void OnRankIndexChanged(NetworkEvent networkEvent, int rankIndex, SerializableBase data);
    void SendPayload<T>(NetworkEvent networkEvent, T payload, byte[] data);
}
