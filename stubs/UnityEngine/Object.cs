// Stand-in for the engine's Object: the base of everything the engine holds by name, with instantiate, destroy, find and the null test of destroyed objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId = 1;

        private readonly int _instanceId;
        private string _name;

        public Object()
        {
            _instanceId = _nextInstanceId++;
        }

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public HideFlags hideFlags { get; set; }

        internal bool IsDestroyed { get; set; }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return (name ?? string.Empty) + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (other != null && otherObject == null)
            {
                return false;
            }
            return this == otherObject;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNullOrDestroyed(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNullOrDestroyed(x);
            bool yNull = IsNullOrDestroyed(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        internal static bool IsNullOrDestroyed(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.IsDestroyed;
        }

        public static void Destroy(Object obj)
        {
            if (IsNullOrDestroyed(obj))
            {
                return;
            }
            EngineLoop.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNullOrDestroyed(obj))
            {
                return;
            }
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject;
            if (gameObject == null && target is Component component)
            {
                gameObject = component.gameObject;
            }
            if (gameObject != null)
            {
                gameObject.transform.root.gameObject.KeepOnLoad = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return ObjectCloner.Clone(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = ObjectCloner.Clone(original, null);
            Transform cloneTransform = ObjectCloner.TransformOf(clone);
            if (cloneTransform != null)
            {
                cloneTransform.position = position;
                cloneTransform.rotation = rotation;
            }
            return clone;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        internal static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject gameObject in EngineLoop.LiveGameObjects())
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    found.Add(gameObject);
                }
                foreach (Component component in gameObject.ComponentList)
                {
                    if (type.IsInstanceOfType(component) && !component.IsDestroyed)
                    {
                        found.Add(component);
                    }
                }
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T));
            T[] typed = new T[found.Length];
            for (int i = 0; i < found.Length; i++)
            {
                typed[i] = (T)found[i];
            }
            return typed;
        }
    }
}
