using System;
using Svelto.IoC;

internal sealed class GuiInputController : IDependencyInjectable
{
    private Action _onScreenOpened;
    private Action _onScreenClosed;
    private bool _transitioning;
    private HelpScreenFeatures _helpScreenInput = HelpScreenFeatures.None;
    private GuiScreens _lastScreen;

    [Inject]
    internal GameStateStore Screens { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        if (Screens == null)
        {
            return;
        }
        _lastScreen = Screens.GetCurrentScreen();
        Screens.ScreenChanged += OnScreenChanged;
    }

    public void OnScreenOpened(Action listener)
    {
        _onScreenOpened += listener;
    }

    public void OnScreenClosed(Action listener)
    {
        _onScreenClosed += listener;
    }

    public GuiScreens GetCurrentScreen()
    {
        return Screens.GetCurrentScreen();
    }

    public bool IsTransitioning()
    {
        return _transitioning;
    }

    public HelpScreenFeatures GetHelpScreenPrivilegedInput()
    {
        return _helpScreenInput;
    }

    public void SetHelpScreenPrivilegedInput(HelpScreenFeatures features)
    {
        _helpScreenInput = features;
    }

    public void OpenScreen(GuiScreens screen)
    {
        _transitioning = true;
        Screens.ShowScreen(screen);
        _transitioning = false;
    }

    public void CloseScreen(GuiScreens screen)
    {
        if (Screens.GetCurrentScreen() == screen && !Screens.IsAtBaseScreen())
        {
            _transitioning = true;
            Screens.ToggleScreen(screen);
            _transitioning = false;
        }
    }

    public void CloseAllScreens()
    {
        if (!Screens.IsAtBaseScreen())
        {
            CloseScreen(Screens.GetCurrentScreen());
        }
    }

    public void SetShortCutMode(ShortCutMode mode)
    {
        Screens.SetShortCutMode(mode);
    }

    public void SetBackgroundEnabled(bool enabled)
    {
        GuiScreenBase current = Screens.GetScreenController(Screens.GetCurrentScreen());
        if (current != null)
        {
            current.EnableBackground(enabled);
        }
    }

    private void OnScreenChanged()
    {
        GuiScreens current = Screens.GetCurrentScreen();
        if (current == _lastScreen)
        {
            return;
        }
        _lastScreen = current;
        if (_onScreenClosed != null)
        {
            _onScreenClosed();
        }
        if (_onScreenOpened != null)
        {
            _onScreenOpened();
        }
    }
}
