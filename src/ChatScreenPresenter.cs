/*
 * Presents the HUD chat widget as a GUI screen. Opening activates and selects the widget once chat
 * is enabled, and hiding deselects it and cancels pending input. The remaining members report
 * fixed screen settings. SetChatWidget must supply the widget before the screen is opened or
 * hidden.
 */
using System.Runtime.CompilerServices;
using Svelto.ES.Legacy;
using Svelto.IoC;

sealed class ChatScreenPresenter : GuiScreenBase, IComponent
{
    [Inject]
    internal GameStateStore StateSource { private get; set; }

    private HUDChatWidget _hudChatWidget;

    private HUDChatWidget hudChat()
    {
        return _hudChatWidget;
    }

    internal void SetChatWidget(HUDChatWidget chatWidget)
    {
        _hudChatWidget = chatWidget;
    }

    /// <summary>
    /// While chat is disabled, returns InProgress and leaves the panel untouched.
    /// </summary>
    public ScreenOpenResult GetOpenResult()
    {
        if (hudChat().IsChatEnabled())
        {
            hudChat().SetUIPanelActive(true);
            hudChat().SetSelected(true);
            return ScreenOpenResult.Done;
        }

        return ScreenOpenResult.InProgress;
    }

    public bool Hide()
    {
        hudChat().SetSelected(false);
        hudChat().CancelInput();
        return true;
    }

    /// <summary>
    /// Reports inactive when no widget has been set yet.
    /// </summary>
    public bool IsActive()
    {
        if (hudChat() == null)
        {
            return false;
        }
        return hudChat().IsSelected();
    }

    [SpecialName]
    public GuiScreens GetScreenType()
    {
        return GuiScreens.Chat;
    }

    [SpecialName]
    public TopBarStyle GetTopBarStyle()
    {
        // The top bar is Default only in base build mode, otherwise OffScreen.
        return StateSource.IsBaseScreenBuildMode() ? TopBarStyle.Default : TopBarStyle.OffScreen;
    }

    [SpecialName]
    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.NoKeyboardInputAllowed;
    }

    [SpecialName]
    public bool HasBackground()
    {
        return false;
    }

    [SpecialName]
    public bool RequiresCursorUnlock()
    {
        return false;
    }

    public void EnableBackground(bool enable)
    {

    }
}
