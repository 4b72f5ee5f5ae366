using System;

internal sealed class HealthEvents
{
    private Action<int, int, int> _healthChanged;

    public void AddHealthChangedListener(Action<int, int, int> listener)
    {
        _healthChanged += listener;
    }

    public void RemoveHealthChangedListener(Action<int, int, int> listener)
    {
        _healthChanged -= listener;
    }

    public void NotifyHealthChanged(int machineId, int health, int maxHealth)
    {
        if (_healthChanged != null)
        {
            _healthChanged(machineId, health, maxHealth);
        }
    }
}
