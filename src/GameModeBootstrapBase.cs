internal abstract class GameModeBootstrapBase
{
    protected GameModeBootstrapBase wgx
    {
        get { return this; }
    }

    public void Register()
    {
        RegisterTestMode();
    }

    protected abstract void RegisterTestMode();
}
