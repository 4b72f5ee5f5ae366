internal abstract class GameModeBootstrapBase
{
    protected GameModeBootstrapBase ThisBootstrap
    {
        get { return this; }
    }

    public void Register()
    {
        RegisterTestMode();
    }

    protected abstract void RegisterTestMode();
}
