using System;
using System.Collections.Generic;
using Svelto.Factories;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Svelto.Context.Legacy
{
    public class GameObjectFactory : IGameObjectFactory
    {
        readonly IUnityContextHierarchyChangedListener _unityContext;
        readonly Dictionary<string, GameObject[]> _prefabs = new Dictionary<string, GameObject[]>();

        public GameObjectFactory(IUnityContextHierarchyChangedListener unityContext)
        {
            _unityContext = unityContext;
        }

        public void RegisterPrefab(GameObject prefab, string prefabName, GameObject parent = null)
        {
            _prefabs[prefabName] = new GameObject[] { prefab, parent };
        }

        public GameObject Build(string prefabName)
        {
            GameObject[] registered;
            if (_prefabs.TryGetValue(prefabName, out registered))
            {
                GameObject copy = Build(registered[0]);
                if (registered[1] != null)
                {
                    copy.transform.parent = registered[1].transform;
                }
                return copy;
            }

            GameObject prefab = Resources.Load(prefabName) as GameObject;
            if (prefab == null)
            {
                throw new ArgumentException("Svelto.Factories.IGameObjectFactory: no prefab named " + prefabName);
            }
            return Build(prefab);
        }

        public GameObject Build(GameObject prefab)
        {
            GameObject copy = Object.Instantiate(prefab);
            MonoBehaviour[] components = copy.GetComponentsInChildren<MonoBehaviour>(true);
            foreach (MonoBehaviour component in components)
            {
                if (component != null)
                {
                    _unityContext.OnMonobehaviourAdded(component);
                }
            }
            copy.AddComponent<NotifyComponentsRemoved>().Track(_unityContext, components);
            return copy;
        }
    }
}
