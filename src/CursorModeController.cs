using System;
using System.Collections.Generic;

internal sealed class CursorModeController : ICursorMode
{
    private readonly List<Mode> _modes = new List<Mode>();

    public event Action<Mode> OnSwitch = delegate { };

    public Mode currentMode
    {
        get { return _modes.Count > 0 ? _modes[_modes.Count - 1] : Mode.Lock; }
    }

    public void PushFreeMode()
    {
        Push(Mode.Free);
    }

    public void PushNoKeyInputMode()
    {
        Push(Mode.LockNoKeyInput);
    }

    public void PopFreeMode()
    {
        int index = _modes.LastIndexOf(Mode.Free);
        if (index < 0)
        {
            return;
        }
        Mode previous = currentMode;
        _modes.RemoveAt(index);
        if (currentMode != previous)
        {
            OnSwitch(currentMode);
        }
    }

    private void Push(Mode mode)
    {
        Mode previous = currentMode;
        _modes.Add(mode);
        if (mode != previous)
        {
            OnSwitch(mode);
        }
    }
}
