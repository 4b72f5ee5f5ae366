using System;

public interface MapModeController
{
    event Action<MMode> OnSwitch;

    void SwitchMode(MMode mode);
}
