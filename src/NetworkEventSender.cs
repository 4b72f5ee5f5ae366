/*
 * Binds network events to command handlers or to listeners, and sends typed payloads together with
 * raw bytes.
 */
using NetworkEvents;
using Svelto.Command;

internal interface NetworkEventSender
{
    void RegisterHandler(NetworkEvent networkEvent, ICommand command);
    /// <summary>
    /// This generic overload limits T to SerializableBase.
    /// </summary>
    void RegisterHandler<T>(NetworkEvent networkEvent, ICommand command) where T : SerializableBase;
    void RegisterListener(NetworkEvent networkEvent, SerializableBase listener);
    void UnregisterListener(NetworkEvent networkEvent, SerializableBase listener);
    void SendPayload<T>(NetworkEvent networkEvent, T payload, byte[] data);
    void SendEvent(NetworkEvent networkEvent, SerializableBase data);
}
