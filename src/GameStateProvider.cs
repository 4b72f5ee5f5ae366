using System;
using Svelto.ES.Legacy;

internal sealed class GameStateProvider : ComponentBase, IInputComponent, IComponent
{
    public enum Mode
    {
        Build,
        Paint
    }

    public enum BuildTool
    {
        Cube,
        Paint
    }

    private Mode _currentMode = Mode.Build;
    private BuildTool _buildTool = BuildTool.Cube;
    private Action<Mode> _modeListeners = delegate { };

    public void AddModeListener(Action<Mode> listener)
    {
        _modeListeners += listener;
    }

    public void RemoveModeListener(Action<Mode> listener)
    {
        _modeListeners -= listener;
    }

    public Mode GetCurrentMode()
    {
        return _currentMode;
    }

    public BuildTool GetBuildTool()
    {
        return _buildTool;
    }

    public void HandleEditingInput(InputEditingData input)
    {
        if (input[EditingInputAxis.PAINT_APPLICATOR] != 0f)
        {
            SetBuildTool(BuildTool.Paint);
        }
        else if (input[EditingInputAxis.CUBE_MANIPULATOR] != 0f)
        {
            SetBuildTool(BuildTool.Cube);
        }
    }

    public void SetBuildTool(BuildTool tool)
    {
        _buildTool = tool;
        Mode mode = tool == BuildTool.Paint ? Mode.Paint : Mode.Build;
        if (mode != _currentMode)
        {
            _currentMode = mode;
            _modeListeners(mode);
        }
    }
}
