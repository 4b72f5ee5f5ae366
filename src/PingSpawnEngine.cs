using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class PingSpawnEngine : IDependencyInjectable, IWaitForFrameworkDestruction, IEngine, ITickable
{
    private readonly Queue<PendingPing> _pending = new Queue<PendingPing>();
    private PingPrefabProvider _prefabs;

    [Inject]
    internal PingEvent Pings { private get; set; }

    [Inject]
    internal PingRelay SpawnedPings { private get; set; }

    [Inject]
    internal SpawnEventSource SpawnEvents { private get; set; }

    [Inject]
    internal IGameObjectFactory GameObjectFactory { private get; set; }

    public void OnDependenciesInjected()
    {
        Pings.AddPingListener(OnPing);
    }

    public void OnFrameworkDestroyed()
    {
        Pings.RemovePingListener(OnPing);
    }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(PingPrefabProvider) };
    }

    public void Add(IComponent component)
    {
        _prefabs = component as PingPrefabProvider;
    }

    public void Remove(IComponent component)
    {
        if (component == _prefabs)
        {
            _prefabs = null;
        }
    }

    public void Tick(float deltaSec)
    {
        if (_prefabs == null)
        {
            return;
        }

        while (_pending.Count > 0)
        {
            PendingPing ping = _pending.Dequeue();
            GameObject pingObject = GameObjectFactory.Build(ping.Type.ToString());
            if (pingObject == null)
            {
                continue;
            }

            pingObject.transform.position = ping.Position;
            SpawnEvents.Notify(pingObject);
            SpawnedPings.RaisePing(pingObject, ping.Type, ping.SenderId);
        }
    }

    private void OnPing(Vector3 position, PingType pingType, int senderId)
    {
        _pending.Enqueue(new PendingPing(position, pingType, senderId));
    }

    private struct PendingPing
    {
        public readonly Vector3 Position;
        public readonly PingType Type;
        public readonly int SenderId;

        public PendingPing(Vector3 position, PingType type, int senderId)
        {
            Position = position;
            Type = type;
            SenderId = senderId;
        }
    }
}
