// Stand-in for the engine's SendMessage: calls the named method on every script of a GameObject, with or without its argument.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messaging
    {
        internal static bool Send(GameObject target, string methodName, object value)
        {
            bool received = false;
            Component[] components = target.ComponentList.ToArray();
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null)
                {
                    continue;
                }
                MethodInfo method = Choose(MessageTable.Receivers(behaviour.GetType(), methodName), value);
                if (method == null)
                {
                    continue;
                }
                received = true;
                object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { value };
                Invoke(behaviour, method, arguments);
            }
            return received;
        }

        internal static void Invoke(MonoBehaviour behaviour, MethodInfo method, object[] arguments)
        {
            try
            {
                object result = method.Invoke(behaviour, arguments);
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception);
            }
            catch (ArgumentException exception)
            {
                Debug.LogException(exception);
            }
        }

        private static MethodInfo Choose(MethodInfo[] candidates, object value)
        {
            MethodInfo parameterless = null;
            MethodInfo withArgument = null;
            foreach (MethodInfo candidate in candidates)
            {
                ParameterInfo[] parameters = candidate.GetParameters();
                if (parameters.Length == 0)
                {
                    parameterless = parameterless ?? candidate;
                    continue;
                }
                Type parameterType = parameters[0].ParameterType;
                bool accepts = value == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(value);
                if (accepts)
                {
                    withArgument = withArgument ?? candidate;
                }
            }
            if (value != null)
            {
                return withArgument ?? parameterless;
            }
            return parameterless ?? withArgument;
        }
    }
}
