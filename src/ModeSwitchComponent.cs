using System;
using System.Runtime.CompilerServices;

internal sealed class ModeSwitchComponent : IModeSwitchComponent, IInputComponent, Svelto.ES.Legacy.IComponent
{
    private Action<BSMode> _onSwitch = delegate { };

    public event Action<BSMode> OnSwitch
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            _onSwitch = (Action<BSMode>)Delegate.Combine(_onSwitch, value);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            _onSwitch = (Action<BSMode>)Delegate.Remove(_onSwitch, value);
        }
    }

    public void SwitchMode(BSMode mode)
    {
        _onSwitch(mode);
    }
}
