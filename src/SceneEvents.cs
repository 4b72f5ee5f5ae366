using System;

internal sealed class SceneEvents
{
    private Action<string, int> _machineRegistered;

    public void AddMachineRegisteredListener(Action<string, int> listener)
    {
        _machineRegistered += listener;
    }

    public void RemoveMachineRegisteredListener(Action<string, int> listener)
    {
        _machineRegistered -= listener;
    }

    public void MachineRegistered(string playerName, int machineId)
    {
        if (_machineRegistered != null)
        {
            _machineRegistered(playerName, machineId);
        }
    }
}
