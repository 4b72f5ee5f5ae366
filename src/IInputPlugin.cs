/*
 * A component that registers and unregisters input components and runs an Execute step.
 */
using Svelto.ES.Legacy;

public interface IInputPlugin : IComponent
{
    void Execute();
    void RegisterComponent(IInputComponent component);
    void UnregisterComponent(IInputComponent component);
}
