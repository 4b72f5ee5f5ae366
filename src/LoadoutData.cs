/// <summary>
/// Plain mutable holder for a loadout page: entry and token arrays, a loaded flag, a title, and
/// page and total counters. Each getter returns the stored field as is, so callers receive the same
/// array references that were set rather than copies. Nothing checks that the page lies within the
/// total or that the arrays are non-null.
/// </summary>
internal sealed class LoadoutData
{
    private LoadoutEntry[] _entries;
    private LoadoutToken[] _tokens;
    private bool _isLoaded;
    private string _title;
    private int _page;
    private int _total;

    public LoadoutData()
    {
    }

    public LoadoutEntry[] GetEntries()
    {
        return _entries;
    }

    public void SetEntries(LoadoutEntry[] value)
    {
        _entries = value;
    }

    public LoadoutToken[] GetTokens()
    {
        return _tokens;
    }

    public void SetTokens(LoadoutToken[] value)
    {
        _tokens = value;
    }

    public bool GetIsLoaded()
    {
        return _isLoaded;
    }

    public void SetIsLoaded(bool value)
    {
        _isLoaded = value;
    }

    public string GetTitle()
    {
        return _title;
    }

    public void SetTitle(string value)
    {
        _title = value;
    }

    public int GetPage()
    {
        return _page;
    }

    public void SetPage(int value)
    {
        _page = value;
    }

    public int GetTotal()
    {
        return _total;
    }

    public void SetTotal(int value)
    {
        _total = value;
    }
}
