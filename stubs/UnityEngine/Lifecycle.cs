// Stand-in for the engine's script life cycle: Awake, OnEnable, Start, OnDisable and OnDestroy as objects are created, activated, enabled and destroyed.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static void OnComponentAdded(Component component)
        {
            component.OnRegister();
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null || !component.gameObject.activeInHierarchy)
            {
                return;
            }
            Activate(behaviour);
        }

        internal static void OnActivationChanged(GameObject root, bool active)
        {
            List<GameObject> subtree = new List<GameObject>();
            CollectActiveSubtree(root, subtree);
            foreach (GameObject gameObject in subtree)
            {
                Component[] components = gameObject.ComponentList.ToArray();
                foreach (Component component in components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour == null || behaviour.IsDestroyed)
                    {
                        continue;
                    }
                    if (active)
                    {
                        if (gameObject.activeInHierarchy)
                        {
                            Activate(behaviour);
                        }
                    }
                    else
                    {
                        Disable(behaviour);
                        behaviour.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour changed)
        {
            MonoBehaviour behaviour = changed as MonoBehaviour;
            if (behaviour == null || behaviour.IsDestroyed || ReferenceEquals(behaviour.gameObject, null) || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (behaviour.enabled)
            {
                Activate(behaviour);
            }
            else
            {
                Disable(behaviour);
            }
        }

        private static void Activate(MonoBehaviour behaviour)
        {
            if (!behaviour.Awoken)
            {
                behaviour.Awoken = true;
                behaviour.Messages = MessageTable.For(behaviour.GetType());
                EngineLoop.Track(behaviour);
                Call(behaviour, behaviour.Messages.Awake);
            }
            if (behaviour.enabled && !behaviour.Running && !behaviour.IsDestroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.Running = true;
                Call(behaviour, behaviour.Messages.OnEnable);
            }
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            if (!behaviour.Running)
            {
                return;
            }
            behaviour.Running = false;
            Call(behaviour, behaviour.Messages.OnDisable);
        }

        internal static void RunStart(MonoBehaviour behaviour)
        {
            behaviour.Started = true;
            Call(behaviour, behaviour.Messages.Start);
        }

        internal static void Call(MonoBehaviour behaviour, MethodInfo method)
        {
            if (method != null)
            {
                Messaging.Invoke(behaviour, method, null);
            }
        }

        internal static void DestroyGameObject(GameObject root)
        {
            if (root.IsDestroyed)
            {
                return;
            }
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(root, subtree);
            foreach (GameObject gameObject in subtree)
            {
                foreach (Component component in gameObject.ComponentList.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        Disable(behaviour);
                    }
                }
            }
            foreach (GameObject gameObject in subtree)
            {
                foreach (Component component in gameObject.ComponentList.ToArray())
                {
                    Retire(component);
                }
                gameObject.IsDestroyed = true;
                EngineLoop.Unregister(gameObject);
            }
            Transform parent = root.transform.parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.RemoveChild(root.transform);
            }
        }

        internal static void DestroyComponent(Component component)
        {
            if (component.IsDestroyed)
            {
                return;
            }
            if (component is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead");
                return;
            }
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Disable(behaviour);
            }
            Retire(component);
            component.gameObject.DetachComponent(component);
        }

        private static void Retire(Component component)
        {
            if (component.IsDestroyed)
            {
                return;
            }
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.StopAllCoroutines();
                if (behaviour.Awoken)
                {
                    Call(behaviour, behaviour.Messages.OnDestroy);
                }
            }
            component.OnUnregister();
            component.IsDestroyed = true;
        }

        private static void CollectSubtree(GameObject gameObject, List<GameObject> subtree)
        {
            subtree.Add(gameObject);
            foreach (Transform child in gameObject.transform.ChildrenSnapshot())
            {
                CollectSubtree(child.gameObject, subtree);
            }
        }

        private static void CollectActiveSubtree(GameObject gameObject, List<GameObject> subtree)
        {
            subtree.Add(gameObject);
            foreach (Transform child in gameObject.transform.ChildrenSnapshot())
            {
                if (child.gameObject.activeSelf)
                {
                    CollectActiveSubtree(child.gameObject, subtree);
                }
            }
        }
    }
}
