using Svelto.Ticker;
using UnityEngine;

internal sealed class GuiNavigatorTicker : ITickable
{
    private readonly IGuiNavigator _guiNavigator;

    public GuiNavigatorTicker(IGuiNavigator guiNavigator)
    {
        _guiNavigator = guiNavigator;
    }

    public void Tick(float deltaSec)
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }
        GuiControllerBase screens = _guiNavigator as GuiControllerBase;
        if (screens == null)
        {
            _guiNavigator.HideCurrentScreen();
        }
        else if (screens.GetShortCutMode() != ShortCutMode.NoKeyboardInputAllowed)
        {
            screens.ToggleScreen(GuiScreens.PauseMenu);
        }
    }
}
