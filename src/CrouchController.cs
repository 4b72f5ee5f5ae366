internal sealed class CrouchController : GameObjectScreen
{
    private bool _pending;

    public override GuiScreens GetScreenType()
    {
        return GuiScreens.LeagueRewardsScreen;
    }

    public bool IsScreenReady()
    {
        return true;
    }

    public bool HasPendingScreen()
    {
        return _pending;
    }

    public void ShowPendingScreen()
    {
        _pending = false;
        GetOpenResult();
    }
}
