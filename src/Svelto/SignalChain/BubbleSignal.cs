using UnityEngine;

namespace Svelto.SignalChain
{
    public class BubbleSignal<T>
    {
        readonly Transform _node;

        public BubbleSignal(Transform node)
        {
            _node = node;
        }

        public void Dispatch<M>(M message)
        {
            Transform root = FindRoot();
            if (root != null)
            {
                new SignalChain(root).Broadcast(message);
            }
        }

        public void TargetedDispatch<M>(M message)
        {
            Transform root = FindRoot();
            if (root != null)
            {
                new SignalChain(root).Send(message);
            }
        }

        Transform FindRoot()
        {
            for (Transform current = _node; current != null; current = current.parent)
            {
                if (current.GetComponent<T>() != null)
                {
                    return current;
                }
            }
            return null;
        }
    }
}
