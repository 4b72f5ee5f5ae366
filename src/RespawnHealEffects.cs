using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;

internal sealed class RespawnHealEffects : IDependencyInjectable, IWaitForFrameworkDestruction
{
    private readonly HashSet<int> _respawning = new HashSet<int>();
    private Action<int> _playEffect = delegate { };

    [Inject]
    internal RespawnTimer Respawns { private get; set; }

    [Inject]
    internal HealthService Health { private get; set; }

    public void OnDependenciesInjected()
    {
        Respawns.AddRespawnReadyListener(OnRespawnReady);
        Health.AddHealthChangeListener(OnHealthChanged);
    }

    public void OnFrameworkDestroyed()
    {
        Respawns.RemoveRespawnReadyListener(OnRespawnReady);
        Health.RemoveHealthChangeListener(OnHealthChanged);
    }

    public void AddEffectListener(Action<int> listener)
    {
        _playEffect += listener;
    }

    public void RemoveEffectListener(Action<int> listener)
    {
        _playEffect -= listener;
    }

    private void OnRespawnReady(int playerId)
    {
        _respawning.Add(playerId);
    }

    private void OnHealthChanged(int shooterId, int targetId, int healthDiff, TargetType targetType)
    {
        if (targetType == TargetType.Player && healthDiff > 0 && _respawning.Remove(targetId))
        {
            _playEffect(targetId);
        }
    }
}
