using System.Collections.Generic;

internal sealed class SaveService : GuiScreenBase
{
    private Dictionary<string, object> _awardedItems;
    private bool _background;

    public GuiScreens GetScreenType()
    {
        return GuiScreens.PromoCodeItemsAwardedScreen;
    }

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

    public ScreenOpenResult GetOpenResult()
    {
        return IsActive() ? ScreenOpenResult.Show : ScreenOpenResult.DoNotOpen;
    }

    public void EnableBackground(bool enable)
    {
        _background = enable;
    }

    public void vbr(Dictionary<string, object> awardedItems)
    {
        _awardedItems = awardedItems;
    }

    public bool IsActive()
    {
        return _awardedItems != null;
    }

    public bool Hide()
    {
        bool wasActive = IsActive();
        _awardedItems = null;
        return wasActive;
    }
}
