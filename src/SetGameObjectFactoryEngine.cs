using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class SetGameObjectFactoryEngine : IEngine, ITickable
{
    private readonly List<PingPrefabProvider> _pending = new List<PingPrefabProvider>();

    [Inject]
    internal IGameObjectFactory GameObjectFactory { private get; set; }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(PingPrefabProvider) };
    }

    public void Add(IComponent component)
    {
        PingPrefabProvider provider = component as PingPrefabProvider;
        if (provider != null && !_pending.Contains(provider))
        {
            _pending.Add(provider);
        }
    }

    public void Remove(IComponent component)
    {
        _pending.Remove(component as PingPrefabProvider);
    }

    public void Tick(float deltaSec)
    {
        for (int i = 0; i < _pending.Count; i++)
        {
            RegisterPingPrefabs(_pending[i]);
        }
        _pending.Clear();
    }

    private void RegisterPingPrefabs(PingPrefabProvider provider)
    {
        GameObject parent = provider.GetPingParent();
        foreach (PingType pingType in Enum.GetValues(typeof(PingType)))
        {
            GameObject prefab = provider.GetPingPrefabOfType(pingType);
            if (prefab != null)
            {
                GameObjectFactory.RegisterPrefab(prefab, pingType.ToString(), parent);
            }
        }
    }
}
