using System;

public interface MapModeController : Svelto.ES.Legacy.IComponent
{
    event Action<MMode> OnSwitch;

    void SwitchMode(MMode mode);
}
