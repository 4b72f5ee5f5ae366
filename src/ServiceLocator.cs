using UnityEngine;

internal sealed class ServiceLocator
{
    private static ServiceLocator _instance;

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
        if (_host == null)
        {
            _host = new GameObject(typeof(ServiceLocator).Name);
            Object.DontDestroyOnLoad(_host);
        }
        T service = _host.GetComponent<T>();
        if (service == null)
        {
            service = _host.AddComponent<T>();
        }
        return service;
    }
}
