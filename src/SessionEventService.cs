using System;
using System.Runtime.CompilerServices;

internal sealed class SessionEventService
{
    private Action _started = delegate { };
    private Action _ended = delegate { };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddSessionStartedListener(Action listener)
    {
        _started += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveSessionStartedListener(Action listener)
    {
        _started -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddSessionEndedListener(Action listener)
    {
        _ended += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveSessionEndedListener(Action listener)
    {
        _ended -= listener;
    }

    public void NotifySessionStarted()
    {
        _started();
    }

    public void NotifySessionEnded()
    {
        _ended();
    }
}
