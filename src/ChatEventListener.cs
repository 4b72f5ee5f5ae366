using System;

internal abstract class ChatEventListener<T> : EngineBase
{
    private Action<T> _listeners;

    public void AddListener(Action<T> listener)
    {
        _listeners += listener;
    }

    public void OnResponse(Action<T> listener)
    {
        AddListener(listener);
    }

    protected void NotifyListeners(T value)
    {
        if (_listeners != null)
        {
            _listeners(value);
        }
    }
}
