using UnityEngine;

internal abstract class GameObjectScreen : GuiScreenBase
{
    private readonly GameObject _root;
    private bool _background;

    protected GameObjectScreen()
    {
        _root = new GameObject(GetType().Name);
    }

    public virtual GuiScreens GetScreenType()
    {
        return GuiScreens.Undefined;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.Default;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.AllShortCuts;
    }

    public bool HasBackground()
    {
        return _background;
    }

    public bool RequiresCursorUnlock()
    {
        return false;
    }

    public ScreenOpenResult GetOpenResult()
    {
        _root.SetActive(true);
        return ScreenOpenResult.Show;
    }

    public virtual bool Hide()
    {
        _root.SetActive(false);
        return true;
    }

    public void EnableBackground(bool enable)
    {
        _background = enable;
    }

    public bool IsActive()
    {
        return _root.activeSelf;
    }
}
