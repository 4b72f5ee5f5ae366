using UnityEngine;

namespace Svelto.SignalChain
{
    public class SignalChain
    {
        readonly Transform _root;

        public SignalChain(Transform root)
        {
            _root = root;
        }

        public void Send<T>(T message)
        {
            foreach (IChainListener listener in _root.GetComponents<IChainListener>())
            {
                listener.Listen(message);
            }
        }

        public void Broadcast<T>(T message)
        {
            foreach (IChainListener listener in _root.GetComponentsInChildren<IChainListener>())
            {
                listener.Listen(message);
            }
        }
    }
}
