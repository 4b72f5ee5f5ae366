using System;
using Svelto.Factories;
using UnityEngine;

namespace Svelto.Context.Legacy
{
    public class MonoBehaviourFactory : IMonoBehaviourFactory
    {
        readonly IUnityContextHierarchyChangedListener _unityContext;

        public MonoBehaviourFactory(IUnityContextHierarchyChangedListener unityContext)
        {
            _unityContext = unityContext;
        }

        public M Build<M>(Func<M> constructor) where M : MonoBehaviour
        {
            M monoBehaviour = constructor();
            MonoBehaviour[] components = monoBehaviour.GetComponentsInChildren<MonoBehaviour>(true);
            foreach (MonoBehaviour component in components)
            {
                if (component != null)
                {
                    _unityContext.OnMonobehaviourAdded(component);
                }
            }
            monoBehaviour.gameObject.AddComponent<NotifyComponentsRemoved>().Track(_unityContext, components);
            return monoBehaviour;
        }
    }
}
