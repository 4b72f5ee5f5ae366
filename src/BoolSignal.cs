using System;

internal sealed class BoolSignal
{
    private Action<bool> _listeners;

    public void AddListener(Action<bool> listener)
    {
        _listeners += listener;
    }

    public void RemoveListener(Action<bool> listener)
    {
        _listeners -= listener;
    }

    public void Raise(bool value)
    {
        if (_listeners != null)
        {
            _listeners(value);
        }
    }
}
