using System;
using System.Collections.Generic;
using Svelto.ES.Legacy;

internal sealed class DispatchBridge : IEngine
{
    private readonly List<IRunOnWorldSwitching> _listeners = new List<IRunOnWorldSwitching>();

    public DispatchBridge(IDispatchWorldSwitching worldSwitching)
    {
        worldSwitching.OnWorldJustSwitched += OnWorldJustSwitched;
    }

    public Type[] AcceptedComponents()
    {
        return new[] { typeof(IRunOnWorldSwitching) };
    }

    public void Add(IComponent component)
    {
        _listeners.Add((IRunOnWorldSwitching)component);
        _listeners.Sort((a, b) => a.Priority.CompareTo(b.Priority));
    }

    public void Remove(IComponent component)
    {
        _listeners.Remove((IRunOnWorldSwitching)component);
    }

    private void OnWorldJustSwitched(WorldSwitchMode mode)
    {
        foreach (IRunOnWorldSwitching listener in _listeners.ToArray())
        {
            listener.Execute(mode);
        }
    }
}
