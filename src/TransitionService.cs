using System;
using UnityEngine;

internal sealed class TransitionService
{
    private Action _onBuildStepStart = delegate { };
    private Action<Vector3> _onCoreSpawned = delegate { };
    private Action<int> _onMachineActivated = delegate { };
    private Action<int, int> _onMachineDestroyed = delegate { };

    public void OnBuildStepStart(Action listener)
    {
        _onBuildStepStart += listener;
    }

    public void UnsubscribeFromOnBuildStepStart(Action listener)
    {
        _onBuildStepStart -= listener;
    }

    public void OnCoreSpawned(Action<Vector3> listener)
    {
        _onCoreSpawned += listener;
    }

    public void UnsubscribeFromOnCoreSpawned(Action<Vector3> listener)
    {
        _onCoreSpawned -= listener;
    }

    public void OnMachineActivated(Action<int> listener)
    {
        _onMachineActivated += listener;
    }

    public void UnsubscribeFromOnMachineActivated(Action<int> listener)
    {
        _onMachineActivated -= listener;
    }

    public void OnMachineHasBeenDestroyed(Action<int, int> listener)
    {
        _onMachineDestroyed += listener;
    }

    public void UnsubscribeFromOnMachineHasBeenDestroyed(Action<int, int> listener)
    {
        _onMachineDestroyed -= listener;
    }

    public void StartTransition()
    {
        _onBuildStepStart();
    }

    public void RequestSpawnPoint(Vector3 position)
    {
        _onCoreSpawned(position);
    }

    public void SetTarget(int machineId)
    {
        _onMachineActivated(machineId);
    }

    public void ReportMachineDestroyed(MachineDamagePacket destroyingHit)
    {
        _onMachineDestroyed(destroyingHit.targetMachineId, destroyingHit.sourceMachineId);
    }
}
