/*
 * An input component that publishes InputCharacterData to listeners, using the same contract as
 * ICharacterInputEmitter.
 */
using System;
using Svelto.ES.Legacy;

internal interface ICharacterInputSource : ComponentBase2, IInputComponent, IComponent
{
    void AddCharacterInputListener(Action<InputCharacterData> listener);
    void RemoveCharacterInputListener(Action<InputCharacterData> listener);
}
