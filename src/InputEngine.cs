using System;
using Svelto.ES.Legacy;
using Svelto.Ticker;

internal sealed class InputEngine : IEngine, ITickable
{
    private readonly CursorController _cursorController;
    private readonly IInputPlugin[] _plugins;

    public InputEngine(CursorController cursorController, IInputPlugin[] plugins)
    {
        _cursorController = cursorController;
        _plugins = plugins;
    }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(IInputComponent) };
    }

    public void Add(IComponent component)
    {
        IInputComponent inputComponent = component as IInputComponent;
        if (inputComponent == null)
        {
            return;
        }
        for (int i = 0; i < _plugins.Length; i++)
        {
            _plugins[i].RegisterComponent(inputComponent);
        }
    }

    public void Remove(IComponent component)
    {
        IInputComponent inputComponent = component as IInputComponent;
        if (inputComponent == null)
        {
            return;
        }
        for (int i = 0; i < _plugins.Length; i++)
        {
            _plugins[i].UnregisterComponent(inputComponent);
        }
    }

    public void Tick(float deltaTime)
    {
        if (_cursorController != null && _cursorController.isEditFieldInFocus)
        {
            return;
        }
        for (int i = 0; i < _plugins.Length; i++)
        {
            _plugins[i].Execute();
        }
    }
}
