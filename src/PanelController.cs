internal sealed class PanelController : Svelto.ES.Legacy.IComponent
{
    private bool _visible;

    public void dwf(bool visible)
    {
        _visible = visible;
    }

    public bool dwg()
    {
        return _visible;
    }
}
