using System;

internal sealed class CurrencyWallet
{
    private Action _onEnabled;
    private Action _onDisabled;
    private bool _isEnabled;

    public void AddEnabledListener(Action listener)
    {
        _onEnabled += listener;
    }

    public void RemoveEnabledListener(Action listener)
    {
        _onEnabled -= listener;
    }

    public void AddDisabledListener(Action listener)
    {
        _onDisabled += listener;
    }

    public void RemoveDisabledListener(Action listener)
    {
        _onDisabled -= listener;
    }

    public bool IsEnabled()
    {
        return _isEnabled;
    }

    public void SetEnabled(bool enabled)
    {
        if (_isEnabled == enabled)
        {
            return;
        }
        _isEnabled = enabled;
        Action listeners = enabled ? _onEnabled : _onDisabled;
        if (listeners != null)
        {
            listeners();
        }
    }
}
