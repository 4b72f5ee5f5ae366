using System.Collections.Generic;
using Bolt;
using NetworkEvents;

internal sealed class EventRouterClientBolt : GlobalEventListener
{
    public struct OutgoingEvent
    {
        public NetworkEvent networkEvent;
        public byte[] data;
        public bool reliable;
    }

    public NetworkEventBridge networkEventManager;

    private readonly Queue<OutgoingEvent> _outgoing = new Queue<OutgoingEvent>();

    public Queue<OutgoingEvent> outgoing
    {
        get { return _outgoing; }
    }

    public void SendRemoteEventReliable(NetworkEvent networkEvent, byte[] data)
    {
        Send(networkEvent, data, true);
    }

    public void SendRemoteEventUnreliable(NetworkEvent networkEvent, byte[] data)
    {
        Send(networkEvent, data, false);
    }

    public void ReceiveRemoteEvent(NetworkEvent networkEvent, BoltConnection sender, byte[] data)
    {
        networkEventManager.ReceiveEvent<BoltConnection>(networkEvent, sender, data);
    }

    private void Send(NetworkEvent networkEvent, byte[] data, bool reliable)
    {
        if (!BoltNetwork.isConnected)
        {
            return;
        }
        _outgoing.Enqueue(new OutgoingEvent { networkEvent = networkEvent, data = data, reliable = reliable });
    }
}
