/*
 * Pushes free or no-key-input cursor modes, pops free mode, and raises OnSwitch with a Mode.
 */
using System;

public interface ICursorMode
{
    event Action<Mode> OnSwitch;

    Mode currentMode { get; }

    void PushFreeMode();
    void PushNoKeyInputMode();
    void PopFreeMode();
}
