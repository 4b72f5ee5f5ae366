using System;

internal abstract class EventChannel<T1, T2>
{
    private Action<T1, T2> _listeners;

    public void AddListener(Action<T1, T2> listener)
    {
        _listeners += listener;
    }

    public void RemoveListener(Action<T1, T2> listener)
    {
        _listeners -= listener;
    }

    public void Notify(T1 first, T2 second)
    {
        if (_listeners != null)
        {
            _listeners(first, second);
        }
    }
}
