// Stand-in for the engine's Instantiate: copies a GameObject hierarchy with its components and saved fields, pointing references inside the copy at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        private const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const int MaxDepth = 7;

        private static readonly Assembly _engineAssembly = typeof(Object).Assembly;

        internal static Transform TransformOf(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                return gameObject.transform;
            }
            Component component = obj as Component;
            return component != null ? component.transform : null;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNullOrDestroyed(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceObject = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceObject == null && sourceComponent == null)
            {
                return CloneAsset(original);
            }
            if (sourceObject == null)
            {
                sourceObject = sourceComponent.gameObject;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject copy = CopyHierarchy(sourceObject, map);
            copy.name = sourceObject.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform))
                {
                    CopyFields(from, pair.Value, from.GetType(), map, 0);
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            EngineLoop.Register(copy);
            RegisterChildren(copy.transform);
            foreach (Object made in map.Values)
            {
                Component component = made as Component;
                if (component != null)
                {
                    component.OnRegister();
                }
            }
            if (copy.activeInHierarchy)
            {
                Lifecycle.OnActivationChanged(copy, true);
            }
            return sourceComponent == null ? copy : map[sourceComponent];
        }

        private static void RegisterChildren(Transform transform)
        {
            foreach (Transform child in transform.ChildrenSnapshot())
            {
                EngineLoop.Register(child.gameObject);
                RegisterChildren(child);
            }
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            map[source] = copy;
            Transform sourceTransform = source.transform;
            Transform copyTransform = copy.transform;
            copyTransform.localPosition = sourceTransform.localPosition;
            copyTransform.localRotation = sourceTransform.localRotation;
            copyTransform.localScale = sourceTransform.localScale;
            map[sourceTransform] = copyTransform;
            foreach (Component component in source.ComponentList)
            {
                if (component is Transform || component.IsDestroyed)
                {
                    continue;
                }
                Component made = GameObject.CreateComponent(component.GetType());
                copy.AttachComponent(made);
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    ((Behaviour)made).SetEnabledSilently(behaviour.enabled);
                }
                map[component] = made;
            }
            foreach (Transform child in sourceTransform.ChildrenSnapshot())
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.SetParent(copyTransform, false);
            }
            return copy;
        }

        private static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            CopyFields(original, copy, original.GetType(), map, 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                if (current == typeof(Object) || current == typeof(Component) || current == typeof(Behaviour) || current == typeof(MonoBehaviour))
                {
                    break;
                }
                bool engineType = current.Assembly == _engineAssembly;
                foreach (FieldInfo field in current.GetFields(DeclaredInstance))
                {
                    if (field.IsInitOnly && !engineType)
                    {
                        continue;
                    }
                    if (!engineType && !IsSaved(field))
                    {
                        continue;
                    }
                    field.SetValue(to, CopyValue(field.GetValue(from), map, depth, engineType));
                }
            }
        }

        private static bool IsSaved(FieldInfo field)
        {
            if (field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSavedType(field.FieldType);
        }

        private static bool IsSavedType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSavedElement(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSavedElement(type.GetGenericArguments()[0]);
            }
            return IsSavedElement(type);
        }

        private static bool IsSavedElement(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsValueType)
            {
                return type.Assembly == _engineAssembly || type.IsSerializable;
            }
            return type.IsSerializable && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && !type.IsGenericType;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth, bool engineType)
        {
            if (value == null)
            {
                return null;
            }
            Object unityObject = value as Object;
            if (unityObject != null)
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : unityObject;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || depth >= MaxDepth)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, engineType), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1, engineType));
                }
                return copy;
            }
            if (engineType || type.IsValueType || !type.IsSerializable || typeof(Delegate).IsAssignableFrom(type))
            {
                return value;
            }
            object nested = Activator.CreateInstance(type, true);
            CopyFields(value, nested, type, map, depth + 1);
            return nested;
        }

        private sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();

            public bool Equals(Object x, Object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(Object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
