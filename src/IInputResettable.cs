/*
 * An input component that can reset its input on request.
 */
using Svelto.ES.Legacy;

internal interface IInputResettable : IInputComponent, IComponent
{
    void ResetInput();
}
