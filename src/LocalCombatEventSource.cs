using System;
using System.Runtime.CompilerServices;

internal class LocalCombatEventSource : CombatEventSource
{
    private Action<int> _intListeners = delegate { };
    private Action<int, string> _stringListeners = delegate { };
    private Action<int, int> _intPairListeners = delegate { };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddIntListener(Action<int> listener)
    {
        _intListeners += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveIntListener(Action<int> listener)
    {
        _intListeners -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddStringListener(Action<int, string> listener)
    {
        _stringListeners += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveStringListener(Action<int, string> listener)
    {
        _stringListeners -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddIntPairListener(Action<int, int> listener)
    {
        _intPairListeners += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveIntPairListener(Action<int, int> listener)
    {
        _intPairListeners -= listener;
    }

    public void PublishInt(int value)
    {
        _intListeners(value);
    }

    public void PublishString(int id, string text)
    {
        _stringListeners(id, text);
    }

    public void PublishIntPair(int first, int second)
    {
        _intPairListeners(first, second);
    }
}
