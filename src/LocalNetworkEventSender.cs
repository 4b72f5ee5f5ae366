using System;
using System.Collections.Generic;
using NetworkEvents;
using Svelto.Command;
using Svelto.IoC;

internal sealed class LocalNetworkEventSender : NetworkEventSender
{
    private readonly Dictionary<NetworkEvent, Type> _eventDataTypes = new Dictionary<NetworkEvent, Type>();

    [Inject]
    internal NetworkEventDispatcher3 Dispatcher { private get; set; }

    public void RegisterCommand(NetworkEvent networkEvent, ICommand command)
    {
        Dispatcher.RegisterHandler(networkEvent, command);
    }

    public void RegisterCommand<T>(NetworkEvent networkEvent, ICommand command) where T : SerializableBase
    {
        Dispatcher.RegisterHandler<T>(networkEvent, command);
        _eventDataTypes[networkEvent] = typeof(T);
    }

    public void SendEvent(NetworkEvent networkEvent, SerializableBase data)
    {
        Dispatcher.OnSimpleEventReceived(networkEvent, data);
    }

    public void SendEventNow(NetworkEvent networkEvent, SerializableBase data)
    {
        SendEvent(networkEvent, data);
    }

    public void ReceiveEvent<T>(NetworkEvent networkEvent, T connectedTo, byte[] data)
    {
        Type dataType;
        if (_eventDataTypes.TryGetValue(networkEvent, out dataType))
        {
            Dispatcher.OnSimpleEventReceived(networkEvent, Activator.CreateInstance(dataType, new object[] { data }) as SerializableBase);
        }
    }
}
