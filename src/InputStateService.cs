using System;

internal sealed class InputStateService
{
    private int _blockCount;
    private Action<bool> _changed = delegate { };

    public bool IsInputEnabled
    {
        get { return _blockCount == 0; }
    }

    public void AddInputEnabledChangedListener(Action<bool> listener)
    {
        _changed += listener;
    }

    public void RemoveInputEnabledChangedListener(Action<bool> listener)
    {
        _changed -= listener;
    }

    public void BlockInput()
    {
        _blockCount++;
        if (_blockCount == 1)
        {
            _changed(false);
        }
    }

    public void UnblockInput()
    {
        if (_blockCount == 0)
        {
            return;
        }

        _blockCount--;
        if (_blockCount == 0)
        {
            _changed(true);
        }
    }
}
