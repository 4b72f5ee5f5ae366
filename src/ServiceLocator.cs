using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class ServiceLocator
{
    private static ServiceLocator _instance;

    private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

    private GameObject _host;

    public static ServiceLocator GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ServiceLocator();
        }
        return _instance;
    }

    public T Resolve<T>() where T : Component
    {
        T service = GetHost().GetComponent<T>();
        if (service == null)
        {
            service = GetHost().AddComponent<T>();
        }
        return service;
    }

    public object Resolve(Type type)
    {
        object service;
        if (_services.TryGetValue(type, out service))
        {
            return service;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            service = FindHostComponent(type) ?? GetHost().AddComponent(type);
        }
        else
        {
            Type concreteType = FindConcreteType(type);
            service = concreteType != null ? Activator.CreateInstance(concreteType) : null;
        }
        if (service != null)
        {
            _services[type] = service;
        }
        return service;
    }

    private GameObject GetHost()
    {
        if (_host == null)
        {
            _host = new GameObject(typeof(ServiceLocator).Name);
            UnityEngine.Object.DontDestroyOnLoad(_host);
        }
        return _host;
    }

    private Component FindHostComponent(Type type)
    {
        Component[] components = GetHost().GetComponents<Component>();
        for (int i = 0; i < components.Length; i++)
        {
            if (type.IsInstanceOfType(components[i]))
            {
                return components[i];
            }
        }
        return null;
    }

    private static Type FindConcreteType(Type type)
    {
        if (!type.IsAbstract && !type.IsInterface)
        {
            return type;
        }
        Type[] candidates = type.Assembly.GetTypes();
        for (int i = 0; i < candidates.Length; i++)
        {
            Type candidate = candidates[i];
            if (!candidate.IsAbstract && !candidate.IsInterface && type.IsAssignableFrom(candidate) && candidate.GetConstructor(Type.EmptyTypes) != null)
            {
                return candidate;
            }
        }
        return null;
    }
}
