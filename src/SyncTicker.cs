using System.Collections.Generic;
using Svelto.Ticker;

internal sealed class SyncTicker : ITickable, IPhysicallyTickable
{
    private readonly List<IMachineUpdater> _updaters = new List<IMachineUpdater>();

    public void Add(IMachineUpdater updater)
    {
        if (!_updaters.Contains(updater))
        {
            _updaters.Add(updater);
            updater.OnEnable();
        }
    }

    public void Remove(IMachineUpdater updater)
    {
        _updaters.Remove(updater);
    }

    public void Tick(float deltaSec)
    {
        IMachineUpdater[] updaters = _updaters.ToArray();
        for (int i = 0; i < updaters.Length; i++)
        {
            updaters[i].Tick(deltaSec);
        }
    }

    public void PhysicsTick(float deltaSec)
    {
        IMachineUpdater[] updaters = _updaters.ToArray();
        for (int i = 0; i < updaters.Length; i++)
        {
            updaters[i].FixedTick(deltaSec);
        }
    }
}
