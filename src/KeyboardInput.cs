using System;

internal sealed class KeyboardInput : InputPlugin
{
    private static readonly CharacterInputAxis[] CharacterAxes = (CharacterInputAxis[])Enum.GetValues(typeof(CharacterInputAxis));
    private static readonly EditingInputAxis[] EditingAxes = (EditingInputAxis[])Enum.GetValues(typeof(EditingInputAxis));

    private readonly ICursorMode _cursorMode;
    private readonly InputCharacterData _characterData = new InputCharacterData();
    private readonly InputEditingData _editingData = new InputEditingData();

    public KeyboardInput(ICursorMode cursorMode)
    {
        _cursorMode = cursorMode;
    }

    public override void Execute()
    {
        _characterData.Reset();
        _editingData.Reset();
        if (_cursorMode == null || _cursorMode.currentMode != Mode.LockNoKeyInput)
        {
            ReadInput();
        }
        for (int i = 0; i < components.Count; i++)
        {
            ComponentBase2 characterComponent = components[i] as ComponentBase2;
            if (characterComponent != null)
            {
                characterComponent.HandleCharacterInput(_characterData);
            }
            ComponentBase editingComponent = components[i] as ComponentBase;
            if (editingComponent != null)
            {
                editingComponent.HandleEditingInput(_editingData);
            }
        }
    }

    private void ReadInput()
    {
        RewiredInput input = RewiredInput.GetInstance();
        for (int i = 0; i < CharacterAxes.Length; i++)
        {
            _characterData[CharacterAxes[i]] = input.GetAxis(ActionNames.For(CharacterAxes[i]));
        }
        for (int i = 0; i < EditingAxes.Length; i++)
        {
            _editingData[EditingAxes[i]] = input.GetAxis(ActionNames.For(EditingAxes[i]));
        }
    }
}
