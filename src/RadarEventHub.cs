/*
 * Relays four kinds of radar events (added, state changed, removed, updated) from whoever raises
 * them to subscribed listeners, each carrying an int id and the CubeEnemyRadar. Subscribe and
 * unsubscribe methods lock on the instance, so concurrent adds and removes don't overwrite each
 * other. Raising calls the current delegate list in subscription order. Tick is empty, so
 * registering with the ticker has no per-frame effect.
 */
using System;
using System.Runtime.CompilerServices;
using Svelto.Ticker;

internal sealed class RadarEventHub : ITickable
{
    /// <summary>
    /// Each delegate starts as an empty method, so raising with no listeners is a no-op rather than
    /// a null call. Removing every added listener still leaves that empty method in place.
    /// </summary>
    private Action<int, CubeEnemyRadar> radarAdded = delegate { };
    private Action<int, bool, CubeEnemyRadar> radarStateChanged = delegate { };
    private Action<int, CubeEnemyRadar> radarRemoved = delegate { };
    private Action<int, CubeEnemyRadar> radarUpdated = delegate { };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRadarAddedListener(Action<int, CubeEnemyRadar> listener)
    {
        radarAdded += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRadarAddedListener(Action<int, CubeEnemyRadar> listener)
    {
        radarAdded -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRadarStateListener(Action<int, bool, CubeEnemyRadar> listener)
    {
        radarStateChanged += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRadarStateListener(Action<int, bool, CubeEnemyRadar> listener)
    {
        radarStateChanged -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRadarRemovedListener(Action<int, CubeEnemyRadar> listener)
    {
        radarRemoved += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRadarRemovedListener(Action<int, CubeEnemyRadar> listener)
    {
        radarRemoved -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRadarUpdatedListener(Action<int, CubeEnemyRadar> listener)
    {
        radarUpdated += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRadarUpdatedListener(Action<int, CubeEnemyRadar> listener)
    {
        radarUpdated -= listener;
    }

    public void RaiseRadarAdded(int id, CubeEnemyRadar radar)
    {
        // A listener that throws stops the remaining listeners from running and passes the
        // exception to the caller.
        radarAdded(id, radar);
    }

    public void RaiseRadarStateChanged(int id, bool state, CubeEnemyRadar radar)
    {
        radarStateChanged(id, state, radar);
    }

    public void RaiseRadarRemoved(int id, CubeEnemyRadar radar)
    {
        radarRemoved(id, radar);
    }

    public void RaiseRadarUpdated(int id, CubeEnemyRadar radar)
    {
        radarUpdated(id, radar);
    }

    public void Tick(float dt)
    {
    }
}
