/*
 * Relays character input to listeners. The add and remove methods change one multicast delegate
 * under the instance lock, and HandleCharacterInput invokes every registered listener in order
 * with the same data.
 */
using System;
using System.Runtime.CompilerServices;

sealed class CharacterInputHandler : ComponentBase2, ICharacterInputSource, ICharacterInputEmitter, IInputComponent, Svelto.ES.Legacy.IComponent
{
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCharacterInputListener(Action<InputCharacterData> value)
    {
        _onCharacterInputHandled += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCharacterInputListener(Action<InputCharacterData> value)
    {
        _onCharacterInputHandled -= value;
    }

    public void HandleCharacterInput(InputCharacterData data)
    {
        _onCharacterInputHandled(data);
    }

    /// <summary>
    /// Starting from an empty delegate lets HandleCharacterInput invoke it without a null check,
    /// even when no listener is registered.
    /// </summary>
    Action<InputCharacterData> _onCharacterInputHandled = delegate { };
}
