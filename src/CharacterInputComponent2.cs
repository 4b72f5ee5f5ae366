/*
 * Relays character input to subscribed callbacks: listeners are combined into one multicast
 * delegate, and HandleCharacterInput passes the same value to each in subscription order.
 */
using Svelto.ES.Legacy;
using System;
using System.Runtime.CompilerServices;

internal sealed class CharacterInputComponent2 : ComponentBase2, CharacterInputComponent3, IInputComponent, IComponent
{
    private Action<InputCharacterData> _onCharacterInput;

    public CharacterInputComponent2()
    {
    }

    /// <summary>
    /// Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls do not
    /// lose each other's update.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    [SpecialName]
    public void AddCharacterInputListener(Action<InputCharacterData> listener)
    {
        _onCharacterInput += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    [SpecialName]
    public void RemoveCharacterInputListener(Action<InputCharacterData> listener)
    {
        _onCharacterInput -= listener;
    }

    public void HandleCharacterInput(InputCharacterData value)
    {
        // With no listener added, the delegate is null and this call throws.
        _onCharacterInput(value);
    }
}
