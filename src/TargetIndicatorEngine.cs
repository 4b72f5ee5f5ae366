using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

sealed class TargetIndicatorEngine : SingleNodeEngine<LockOnTargetNode>, IDependencyInjectable, ITickable
{
    [Inject]
    internal LockOnStateObservable LockOnStates { private get; set; }

    [Inject]
    internal LockOnTargetRegistry LockOnTargets { private get; set; }

    [Inject]
    internal GameObjectMap TargetMap { private get; set; }

    [Inject]
    internal CrosshairView Crosshair { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        LockOnStates.Notify += OnLockOnStateChanged;
    }

    protected override void Add(LockOnTargetNode node)
    {
        if (node.owner.weaponOwnedByMe)
        {
            _localShooters[node.ID] = node.owner.ownerId;
        }
    }

    protected override void Remove(LockOnTargetNode node)
    {
        _localShooters.Remove(node.ID);
    }

    public void Tick(float deltaSec)
    {
        foreach (int shooterId in _localShooters.Values)
        {
            int targetId;
            if (LockOnTargets.TryGetTarget(shooterId, out targetId) && TargetMap.Contains(TargetType.Player, targetId))
            {
                GameObject target = TargetMap.GetObject(TargetType.Player, targetId);
                if (target != null && target.activeInHierarchy)
                {
                    Crosshair.AddTarget(target);
                }
            }
        }
    }

    void OnLockOnStateChanged(ref LockOnData lockOnData)
    {
        if (lockOnData.lockedOn && lockOnData.targetMachineId >= 0)
        {
            LockOnTargets.Register(lockOnData.shooterId, lockOnData.targetMachineId);
        }
        else
        {
            LockOnTargets.Unregister(lockOnData.shooterId);
        }
    }

    readonly Dictionary<int, int> _localShooters = new Dictionary<int, int>();
}
