using System;
using System.Collections.Generic;

internal sealed class CubeEventsRegistry
{
    private readonly HashSet<int> _spawnedTargets = new HashSet<int>();
    private readonly Dictionary<int, int> _pendingRespawns = new Dictionary<int, int>();
    private readonly Dictionary<Type, Delegate> _targetListeners = new Dictionary<Type, Delegate>();
    private Action<CubeChangedData> _spawned;
    private Action<CubeChangedData> _respawned;
    private Action<ItemRecord> _registered;
    private Action<ItemRecord> _removed;
    private Action<int, int> _respawnScheduled;

    public void Subscribe(Action<CubeChangedData> listener)
    {
        _spawned += listener;
    }

    public void Unsubscribe(Action<CubeChangedData> listener)
    {
        _spawned -= listener;
    }

    public void AddSpawnedListener(Action<CubeChangedData> listener)
    {
        _spawned += listener;
    }

    public void RemoveSpawnedListener(Action<CubeChangedData> listener)
    {
        _spawned -= listener;
    }

    public void AddCubeChangedListener(Action<CubeChangedData> listener)
    {
        _spawned += listener;
    }

    public void RemoveCubeChangedListener(Action<CubeChangedData> listener)
    {
        _spawned -= listener;
    }

    public void AddCubeChangedHandler(Action<CubeChangedData> listener)
    {
        _spawned += listener;
    }

    public void RemoveCubeChangedHandler(Action<CubeChangedData> listener)
    {
        _spawned -= listener;
    }

    public void AddOnTargetCreatedObserver(Action<CubeChangedData> listener)
    {
        _spawned += listener;
    }

    public void RemoveOnTargetCreatedObserver(Action<CubeChangedData> listener)
    {
        _spawned -= listener;
    }

    public void SubscribePlayerJoined(Action<CubeChangedData> listener)
    {
        _spawned += listener;
    }

    public void UnsubscribePlayerJoined(Action<CubeChangedData> listener)
    {
        _spawned -= listener;
    }

    public void AddOnTargetUpdated(Action<CubeChangedData> listener)
    {
        _respawned += listener;
    }

    public void RemoveOnTargetUpdated(Action<CubeChangedData> listener)
    {
        _respawned -= listener;
    }

    public void AddRespawnedListener(Action<CubeChangedData> listener)
    {
        _respawned += listener;
    }

    public void RemoveRespawnedListener(Action<CubeChangedData> listener)
    {
        _respawned -= listener;
    }

    public void AddRegisteredListener(Action<ItemRecord> listener)
    {
        _registered += listener;
    }

    public void RemoveRegisteredListener(Action<ItemRecord> listener)
    {
        _registered -= listener;
    }

    public void AddPlayerRemovedListener(Action<ItemRecord> listener)
    {
        _removed += listener;
    }

    public void RemovePlayerRemovedListener(Action<ItemRecord> listener)
    {
        _removed -= listener;
    }

    public void AddOnPlayerDestroyedObserver(Action<ItemRecord> listener)
    {
        _removed += listener;
    }

    public void SubscribePlayerLeft(Action<ItemRecord> listener)
    {
        _removed += listener;
    }

    public void UnsubscribePlayerLeft(Action<ItemRecord> listener)
    {
        _removed -= listener;
    }

    public void AddRespawnScheduledListener(Action<int, int> listener)
    {
        _respawnScheduled += listener;
    }

    public void RemoveRespawnScheduledListener(Action<int, int> listener)
    {
        _respawnScheduled -= listener;
    }

    public void AddListener<T>(Action<T> listener)
    {
        Delegate existing;
        _targetListeners.TryGetValue(typeof(T), out existing);
        _targetListeners[typeof(T)] = Delegate.Combine(existing, listener);
    }

    public void InitializeTeamBase<T>(T descriptor)
    {
        Delegate listeners;
        if (_targetListeners.TryGetValue(typeof(T), out listeners) && listeners != null)
        {
            ((Action<T>)listeners)(descriptor);
        }
    }

    public void RegisterSpawnedTarget(CubeChangedData data)
    {
        if (_spawnedTargets.Add(data.targetID))
        {
            if (_registered != null)
            {
                _registered(new ItemRecord(data.targetID, data.Name, null, null, null));
            }
            if (_spawned != null)
            {
                _spawned(data);
            }
        }
        else if (_respawned != null)
        {
            _respawned(data);
        }
    }

    public void UnregisterPlayer(int playerId, string playerName)
    {
        _pendingRespawns.Remove(playerId);
        if (_spawnedTargets.Remove(playerId) && _removed != null)
        {
            _removed(new ItemRecord(playerId, playerName, null, null, null));
        }
    }

    public void ScheduleRespawn(int playerId, int respawnDelay)
    {
        if (_pendingRespawns.ContainsKey(playerId))
        {
            return;
        }
        _pendingRespawns[playerId] = respawnDelay;
        if (_respawnScheduled != null)
        {
            _respawnScheduled(playerId, respawnDelay);
        }
    }

    public void CancelPendingRespawn(int playerId)
    {
        _pendingRespawns.Remove(playerId);
    }
}
