using System;
using System.Collections.Generic;

internal sealed class FrameworkEvents
{
    private readonly List<Action> _sessionResetListeners = new List<Action>();

    public void AddListener(Action listener)
    {
        _sessionResetListeners.Add(listener);
    }

    public void RemoveListener(Action listener)
    {
        _sessionResetListeners.Remove(listener);
    }

    public void NotifySessionReset()
    {
        Action[] listeners = _sessionResetListeners.ToArray();
        for (int i = 0; i < listeners.Length; i++)
        {
            listeners[i]();
        }
    }
}
