using NetworkEvents;
using Svelto.Command;

internal interface NetworkEventSender
{
    void RegisterCommand(NetworkEvent networkEvent, ICommand command);
    void RegisterCommand<T>(NetworkEvent networkEvent, ICommand command) where T : SerializableBase;
    void SendEvent(NetworkEvent networkEvent, SerializableBase data);
    void SendEventNow(NetworkEvent networkEvent, SerializableBase data);
    void ReceiveEvent<T>(NetworkEvent networkEvent, T connectedTo, byte[] data);
}
