using Svelto.SignalChain;
using UnityEngine;

internal sealed class UIButtonBroadcasterInt : MonoBehaviour
{
    public Transform listener;
    public int sendValue;

    private void OnClick()
    {
        IChainListener[] listeners = listener.GetComponents<IChainListener>();
        for (int i = 0; i < listeners.Length; i++)
        {
            listeners[i].Listen(sendValue);
        }
    }
}
