/*
 * An input component that publishes InputCharacterData to listeners, using the same listener
 * contract as ICharacterInputEmitter and ICharacterInputSource.
 */
using System;
using Svelto.ES.Legacy;

internal interface CharacterInputComponent3 : ComponentBase2, IInputComponent, IComponent
{
    void AddCharacterInputListener(Action<InputCharacterData> listener);
    void RemoveCharacterInputListener(Action<InputCharacterData> listener);
}
