internal abstract class OverlayScreen : GuiScreenBase
{
    private bool _background;

    public abstract GuiScreens GetScreenType();

    public abstract ScreenOpenResult GetOpenResult();

    public abstract bool Hide();

    public abstract bool IsActive();

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool HasBackground()
    {
        return _background;
    }

    public bool RequiresCursorUnlock()
    {
        return true;
    }

    public void EnableBackground(bool enable)
    {
        _background = enable;
    }
}
