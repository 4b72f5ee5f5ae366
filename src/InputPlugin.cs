using Svelto.DataStructures;

internal abstract class InputPlugin : IInputPlugin
{
    protected readonly FasterList<IInputComponent> components = new FasterList<IInputComponent>();

    public abstract void Execute();

    public void RegisterComponent(IInputComponent component)
    {
        if (!components.Contains(component))
        {
            components.Add(component);
        }
    }

    public void UnregisterComponent(IInputComponent component)
    {
        components.Remove(component);
    }
}
