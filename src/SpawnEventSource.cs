using System;
using UnityEngine;

internal sealed class SpawnEventSource
{
    private Action<GameObject> _onSpawned;

    public void zmp(Action<GameObject> listener)
    {
        _onSpawned += listener;
    }

    public void Notify(GameObject spawned)
    {
        if (_onSpawned != null)
        {
            _onSpawned(spawned);
        }
    }
}
