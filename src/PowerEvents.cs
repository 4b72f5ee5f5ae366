using System;

internal sealed class PowerEvents
{
    private Action<int, float> _powerChanged;

    public void AddPowerChangedListener(Action<int, float> listener)
    {
        _powerChanged += listener;
    }

    public void RemovePowerChangedListener(Action<int, float> listener)
    {
        _powerChanged -= listener;
    }

    public void NotifyPowerChanged(int machineId, float power)
    {
        if (_powerChanged != null)
        {
            _powerChanged(machineId, power);
        }
    }
}
