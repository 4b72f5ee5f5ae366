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
            foreach (MonoBehaviour component in monoBehaviour.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (component != null)
                {
                    _unityContext.OnMonobehaviourAdded(component);
                }
            }
            monoBehaviour.gameObject.AddComponent<NotifyComponentsRemoved>().unityContext = _unityContext;
            return monoBehaviour;
        }
    }
}
