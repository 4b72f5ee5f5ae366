internal sealed class PanelController : Svelto.ES.Legacy.IComponent
{
    private bool _visible;

    public void SetPanelVisible(bool visible)
    {
        _visible = visible;
    }

    public bool IsPanelVisible()
    {
        return _visible;
    }
}
