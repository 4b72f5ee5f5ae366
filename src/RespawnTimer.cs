using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.Ticker;

internal sealed class RespawnTimer : ITickable, IDependencyInjectable
{
    private readonly Dictionary<int, float> _remaining = new Dictionary<int, float>();
    private readonly List<int> _finished = new List<int>();
    private Action<int> _respawnReady;

    [Inject]
    internal CubeEventsRegistry PlayerEvents { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        if (PlayerEvents != null)
        {
            PlayerEvents.AddRespawnScheduledListener(OnRespawnScheduled);
        }
    }

    public void AddRespawnReadyListener(Action<int> listener)
    {
        _respawnReady += listener;
    }

    public void RemoveRespawnReadyListener(Action<int> listener)
    {
        _respawnReady -= listener;
    }

    public float GetRemainingTime(int playerId)
    {
        float remaining;
        return _remaining.TryGetValue(playerId, out remaining) ? remaining : 0f;
    }

    public void Tick(float deltaSec)
    {
        if (_remaining.Count == 0)
        {
            return;
        }
        _finished.Clear();
        List<int> players = new List<int>(_remaining.Keys);
        for (int i = 0; i < players.Count; i++)
        {
            float remaining = _remaining[players[i]] - deltaSec;
            _remaining[players[i]] = remaining;
            if (remaining <= 0f)
            {
                _finished.Add(players[i]);
            }
        }
        for (int i = 0; i < _finished.Count; i++)
        {
            int playerId = _finished[i];
            _remaining.Remove(playerId);
            if (PlayerEvents != null)
            {
                PlayerEvents.CancelPendingRespawn(playerId);
            }
            if (_respawnReady != null)
            {
                _respawnReady(playerId);
            }
        }
    }

    private void OnRespawnScheduled(int playerId, int respawnDelay)
    {
        _remaining[playerId] = respawnDelay;
    }
}
