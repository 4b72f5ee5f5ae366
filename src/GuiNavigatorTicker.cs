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
        GuiScreenManager screenManager = _guiNavigator as GuiScreenManager;
        if (screenManager != null)
        {
            screenManager.HandleBackInput();
        }
        else
        {
            _guiNavigator.HideCurrentScreen();
        }
    }
}
