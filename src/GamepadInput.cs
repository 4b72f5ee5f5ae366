using Rewired;

internal sealed class GamepadInput : InputPlugin
{
    private bool _controllersChanged;

    public GamepadInput()
    {
        ReInput.ControllerConnectedEvent += OnControllerChanged;
        ReInput.ControllerDisconnectedEvent += OnControllerChanged;
    }

    public override void Execute()
    {
        if (!_controllersChanged)
        {
            return;
        }
        _controllersChanged = false;
        for (int i = 0; i < components.Count; i++)
        {
            IInputResettable resettable = components[i] as IInputResettable;
            if (resettable != null)
            {
                resettable.ResetInput();
            }
        }
    }

    private void OnControllerChanged(ControllerStatusChangedEventArgs args)
    {
        _controllersChanged = true;
    }
}
