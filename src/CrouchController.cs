internal sealed class CrouchController : GameObjectScreen
{
    private bool _pending;

    public override GuiScreens GetScreenType()
    {
        return GuiScreens.LeagueRewardsScreen;
    }

    public bool hgj()
    {
        return true;
    }

    public bool hgm()
    {
        return _pending;
    }

    public void hgn()
    {
        _pending = false;
        GetOpenResult();
    }
}
