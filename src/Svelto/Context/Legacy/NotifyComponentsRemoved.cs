using UnityEngine;

namespace Svelto.Context.Legacy
{
    public class NotifyComponentsRemoved : MonoBehaviour
    {
        public IUnityContextHierarchyChangedListener unityContext { private get; set; }

        void OnDestroy()
        {
            if (unityContext == null)
            {
                return;
            }

            foreach (MonoBehaviour component in GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!ReferenceEquals(component, null) && !ReferenceEquals(component, this))
                {
                    unityContext.OnMonobehaviourRemoved(component);
                }
            }
        }
    }
}
