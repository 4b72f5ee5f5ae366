/*
 * An input component that publishes InputCharacterData to listeners it adds and removes in pairs.
 */
using System;
using Svelto.ES.Legacy;

internal interface ICharacterInputEmitter : ComponentBase2, IInputComponent, IComponent
{
    void AddCharacterInputListener(Action<InputCharacterData> listener);
    void RemoveCharacterInputListener(Action<InputCharacterData> listener);
}
