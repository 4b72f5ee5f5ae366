/*
 * An input component that receives a mouse wheel delta as a float.
 */
using Svelto.ES.Legacy;

public interface IHandleMouseWheel : IInputComponent, IComponent
{
    void HandleWheel(float delta);
}
