using UnityEngine;

namespace Svelto.Context.Legacy
{
    public class NotifyComponentsRemoved : MonoBehaviour
    {
        IUnityContextHierarchyChangedListener _unityContext;
        MonoBehaviour[] _components;

        internal void Track(IUnityContextHierarchyChangedListener unityContext, MonoBehaviour[] components)
        {
            _unityContext = unityContext;
            _components = components;
        }

        void OnDestroy()
        {
            if (_unityContext == null)
            {
                return;
            }

            foreach (MonoBehaviour component in _components)
            {
                if (!ReferenceEquals(component, null))
                {
                    _unityContext.OnMonobehaviourRemoved(component);
                }
            }
        }
    }
}
