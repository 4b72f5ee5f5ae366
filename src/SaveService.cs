using System.Collections.Generic;

internal sealed class SaveService
{
    private Dictionary<string, object> _awardedItems;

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
