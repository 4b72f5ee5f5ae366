using Simulation;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal abstract class PingListenerEngine : IDependencyInjectable, IWaitForFrameworkDestruction
{
    [Inject]
    internal PingRelay SpawnedPings { private get; set; }

    public void OnDependenciesInjected()
    {
        SpawnedPings.AddPingListener(OnPingSpawned);
    }

    public void OnFrameworkDestroyed()
    {
        SpawnedPings.RemovePingListener(OnPingSpawned);
    }

    protected abstract void OnPingSpawned(GameObject pingObject, PingType pingType, int senderId);
}
