using System;
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class GuiNavigator : IGuiNavigator, GuiControllerBase
{
    private readonly Dictionary<GuiScreens, GuiScreenBase> _screens = new Dictionary<GuiScreens, GuiScreenBase>();
    private GuiScreens _currentScreen = GuiScreens.PlayerHUD;
    private ShortCutMode _shortCutMode = ShortCutMode.AllShortCuts;

    public event Action ScreenChanged = delegate { };

    [Inject]
    internal CursorLockService CursorService { private get; set; }

    public void RegisterScreens(GuiScreenBase[] screens)
    {
        for (int i = 0; i < screens.Length; i++)
        {
            if (screens[i] != null)
            {
                _screens[screens[i].GetScreenType()] = screens[i];
            }
        }
    }

    public GuiScreens GetCurrentScreen()
    {
        return _currentScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return _shortCutMode;
    }

    public void SetShortCutMode(ShortCutMode mode)
    {
        _shortCutMode = mode;
    }

    public bool IsAtBaseScreen()
    {
        return _currentScreen == GuiScreens.PlayerHUD;
    }

    public void ShowScreen(GuiScreens screen)
    {
        GuiScreenBase target;
        if (!_screens.TryGetValue(screen, out target) || target.IsActive())
        {
            return;
        }
        GuiScreenBase current;
        if (_currentScreen != screen && _screens.TryGetValue(_currentScreen, out current) && current.IsActive() && !current.Hide())
        {
            return;
        }
        ScreenOpenResult result = target.GetOpenResult();
        if (result == ScreenOpenResult.Show)
        {
            _currentScreen = screen;
            _shortCutMode = target.GetShortCutMode();
            SetCursorUnlocked(target.RequiresCursorUnlock());
            ScreenChanged();
        }
        else if (result == ScreenOpenResult.Toggle)
        {
            HideCurrentScreen();
        }
    }

    public void ToggleScreen(GuiScreens screen)
    {
        GuiScreenBase target;
        if (_screens.TryGetValue(screen, out target) && target.IsActive())
        {
            HideCurrentScreen();
        }
        else
        {
            ShowScreen(screen);
        }
    }

    public void HideCurrentScreen()
    {
        GuiScreenBase current;
        if (IsAtBaseScreen() || !_screens.TryGetValue(_currentScreen, out current))
        {
            return;
        }
        if (current.IsActive() && !current.Hide())
        {
            return;
        }
        _currentScreen = GuiScreens.PlayerHUD;
        _shortCutMode = ShortCutMode.AllShortCuts;
        SetCursorUnlocked(false);
        ScreenChanged();
    }

    private void SetCursorUnlocked(bool unlocked)
    {
        if (CursorService != null)
        {
            CursorService.SetCursorUnlocked(unlocked);
        }
    }
}
