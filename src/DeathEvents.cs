using System;

internal sealed class DeathEvents
{
    private Action<int, int> _machineDied;

    public void AddDeathListener(Action<int, int> listener)
    {
        _machineDied += listener;
    }

    public void RemoveDeathListener(Action<int, int> listener)
    {
        _machineDied -= listener;
    }

    public void NotifyDeath(int victimId, int killerId)
    {
        if (_machineDied != null)
        {
            _machineDied(victimId, killerId);
        }
    }
}
