using System;
using NetworkEvents;
using UnityEngine;

internal sealed class EventRouterClientUnity : MonoBehaviour
{
    public NetworkEventDispatcher networkEventManager;

    private NetworkView _networkView;

    public void SendRemoteEvent(NetworkEvent networkEvent, byte[] data)
    {
        if (_networkView == null)
        {
            _networkView = gameObject.GetComponent<NetworkView>() ?? gameObject.AddComponent<NetworkView>();
        }
        _networkView.RPC("ReceiveEventFromClient", RPCMode.Server, (int)networkEvent, Convert.ToBase64String(data));
    }

    [UnityEngine.RPC]
    private void ReceiveEventFromServer(int networkEvent, string data)
    {
        networkEventManager.ReceiveEvent<NetworkPlayer>((NetworkEvent)networkEvent, Network.player, data);
    }
}
