// Stand-in for the engine's script messages: finds, per script type, the Awake, OnEnable, Start, Update and other message methods by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class MessageTable
    {
        private const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<Type, MessageTable> _tables = new Dictionary<Type, MessageTable>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> _receivers = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        private MessageTable(Type type)
        {
            Awake = FindParameterless(type, "Awake");
            OnEnable = FindParameterless(type, "OnEnable");
            Start = FindParameterless(type, "Start");
            Update = FindParameterless(type, "Update");
            LateUpdate = FindParameterless(type, "LateUpdate");
            FixedUpdate = FindParameterless(type, "FixedUpdate");
            OnDisable = FindParameterless(type, "OnDisable");
            OnDestroy = FindParameterless(type, "OnDestroy");
            OnApplicationQuit = FindParameterless(type, "OnApplicationQuit");
        }

        internal MethodInfo Awake { get; }

        internal MethodInfo OnEnable { get; }

        internal MethodInfo Start { get; }

        internal MethodInfo Update { get; }

        internal MethodInfo LateUpdate { get; }

        internal MethodInfo FixedUpdate { get; }

        internal MethodInfo OnDisable { get; }

        internal MethodInfo OnDestroy { get; }

        internal MethodInfo OnApplicationQuit { get; }

        internal static MessageTable For(Type type)
        {
            MessageTable table;
            if (!_tables.TryGetValue(type, out table))
            {
                table = new MessageTable(type);
                _tables[type] = table;
            }
            return table;
        }

        internal static MethodInfo[] Receivers(Type type, string methodName)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!_receivers.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                _receivers[type] = byName;
            }
            MethodInfo[] methods;
            if (!byName.TryGetValue(methodName, out methods))
            {
                methods = FindAll(type, methodName);
                byName[methodName] = methods;
            }
            return methods;
        }

        private static MethodInfo FindParameterless(Type type, string methodName)
        {
            foreach (MethodInfo method in FindAll(type, methodName))
            {
                if (method.GetParameters().Length == 0)
                {
                    return method;
                }
            }
            return null;
        }

        private static MethodInfo[] FindAll(Type type, string methodName)
        {
            List<MethodInfo> found = new List<MethodInfo>();
            for (Type current = type; current != null && current != typeof(MonoBehaviour) && current != typeof(object); current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(DeclaredInstance))
                {
                    if (method.Name == methodName && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1 && !Overridden(found, method))
                    {
                        found.Add(method);
                    }
                }
            }
            return found.ToArray();
        }

        private static bool Overridden(List<MethodInfo> found, MethodInfo method)
        {
            MethodInfo baseDefinition = method.GetBaseDefinition();
            foreach (MethodInfo existing in found)
            {
                if (existing.GetBaseDefinition() == baseDefinition && existing.GetParameters().Length == method.GetParameters().Length)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
