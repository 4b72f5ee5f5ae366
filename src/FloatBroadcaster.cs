/*
 * Broadcasts a float to listeners added under an instance lock; Notify calls them all in the order
 * they were added.
 */
using System;
using System.Runtime.CompilerServices;

sealed class FloatBroadcaster
{
    /// <summary>
    /// Starting with an empty delegate keeps the field non-null, so Notify with no listeners does
    /// nothing.
    /// </summary>
    Action<float> listeners = delegate { };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddListener(Action<float> listener)
    {
        listeners += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveListener(Action<float> listener)
    {
        listeners -= listener;
    }

    public void Notify(float value)
    {
        listeners(value);
    }
}
