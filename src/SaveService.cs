using System.Collections.Generic;

internal sealed class SaveService : OverlayScreen
{
    private Dictionary<string, object> _awardedItems;

    public override GuiScreens GetScreenType()
    {
        return GuiScreens.PromoCodeItemsAwardedScreen;
    }

    public override ScreenOpenResult GetOpenResult()
    {
        return IsActive() ? ScreenOpenResult.Show : ScreenOpenResult.DoNotOpen;
    }

    public void SetAwardedItems(Dictionary<string, object> awardedItems)
    {
        _awardedItems = awardedItems;
    }

    public override bool IsActive()
    {
        return _awardedItems != null;
    }

    public override bool Hide()
    {
        bool wasActive = IsActive();
        _awardedItems = null;
        return wasActive;
    }
}
