/*
 * Runs a robot-centring command when editing input arrives while the build mode screen is showing.
 * HandleEditingInput checks the current screen through the injected GameStateStore, reads the
 * CENTRE_ROBOT axis, and then builds and runs a CentreRobotCommand through the injected
 * CommandBuilder.
 */
using Svelto.ES.Legacy;
using Svelto.IoC;

sealed class BuildModeEditingInput : ComponentBase, IInputComponent, IComponent
{
    [Inject]
    internal CommandBuilder Factory
    {
        private get
        {
            return _factory;
        }

        set
        {
            _factory = value;
        }
    }

    [Inject]
    internal GameStateStore GuiState
    {
        private get
        {
            return _gui_state_service;
        }

        set
        {
            _gui_state_service = value;
        }
    }

    public void HandleEditingInput(InputEditingData input_data)
    {
        if (GuiState.GetCurrentScreen() == GuiScreens.BuildMode)
        {
            float value = input_data[EditingInputAxis.CENTRE_ROBOT];

            // Any nonzero reading, positive or negative, triggers centring. A zero reading means
            // the axis is idle.
            if (value != 0)
            {
                Factory.Build<CentreRobotCommand>().Execute();
            }
        }
    }

    CommandBuilder _factory;
    GameStateStore _gui_state_service;
}
