// Stand-in for the engine's GameObject: a named holder of components in the transform hierarchy, with activation, tag, layer, component lookups and find by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private readonly Transform _transform;
        private bool _activeSelf = true;
        private string _tag = "Untagged";

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            _transform = new Transform();
            AttachComponent(_transform);
            if (register)
            {
                EngineLoop.Register(this);
            }
        }

        internal List<Component> ComponentList
        {
            get { return _components; }
        }

        internal bool KeepOnLoad { get; set; }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf)
                {
                    return false;
                }
                Transform parent = _transform.parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        public string tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public int layer { get; set; }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messaging.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            bool isActive = activeInHierarchy;
            if (wasActive != isActive)
            {
                Lifecycle.OnActivationChanged(this, isActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            AddRequiredComponents(componentType);
            Component component = CreateComponent(componentType);
            AttachComponent(component);
            if (!IsDestroyed)
            {
                Lifecycle.OnComponentAdded(component);
            }
            return component;
        }

        internal static Component CreateComponent(Type componentType)
        {
            return (Component)Activator.CreateInstance(componentType, true);
        }

        internal void AttachComponent(Component component)
        {
            component.Attach(this);
            _components.Add(component);
        }

        internal void DetachComponent(Component component)
        {
            _components.Remove(component);
        }

        private void AddRequiredComponents(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type requiredType in required.RequiredTypes())
                {
                    if (requiredType != null && GetComponent(requiredType) == null)
                    {
                        AddComponent(requiredType);
                    }
                }
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T typed && !component.IsDestroyed)
                {
                    return typed;
                }
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component component in _components)
            {
                if (type.IsInstanceOfType(component) && !component.IsDestroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            CollectComponents(found);
            return found.ToArray();
        }

        internal void CollectComponents<T>(List<T> found)
        {
            foreach (Component component in _components)
            {
                if (component is T typed && !component.IsDestroyed)
                {
                    found.Add(typed);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return ComponentInChildren<T>(false);
        }

        private T ComponentInChildren<T>(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                T own = GetComponent<T>();
                if (own != null)
                {
                    return own;
                }
            }
            for (int i = 0; i < _transform.childCount; i++)
            {
                T found = _transform.GetChild(i).gameObject.ComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectComponentsInChildren(found, includeInactive);
            return found.ToArray();
        }

        internal void CollectComponentsInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectComponents(found);
            for (int i = 0; i < _transform.childCount; i++)
            {
                _transform.GetChild(i).gameObject.CollectComponentsInChildren(found, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            Transform current = _transform;
            while (!ReferenceEquals(current, null))
            {
                GameObject owner = current.gameObject;
                if (owner.activeInHierarchy)
                {
                    T found = owner.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
                current = current.parent;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                return FindByPath(name);
            }
            foreach (GameObject gameObject in EngineLoop.LiveGameObjects())
            {
                if (gameObject.name == name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }
            return null;
        }

        private static GameObject FindByPath(string path)
        {
            bool fromRoot = path.StartsWith("/");
            string trimmed = path.TrimStart('/');
            int slash = trimmed.IndexOf('/');
            string rootName = slash < 0 ? trimmed : trimmed.Substring(0, slash);
            string rest = slash < 0 ? null : trimmed.Substring(slash + 1);
            foreach (GameObject gameObject in EngineLoop.LiveGameObjects())
            {
                if (gameObject.name != rootName || !gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (fromRoot && !ReferenceEquals(gameObject.transform.parent, null))
                {
                    continue;
                }
                if (rest == null)
                {
                    return gameObject;
                }
                Transform found = gameObject.transform.Find(rest);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }
    }
}
