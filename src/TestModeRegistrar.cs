/// <summary>
/// Registers this bootstrap for TestMode through GameModeRegistry.six.
/// </summary>
sealed class TestModeRegistrar : GameModeBootstrapBase
{
    public TestModeRegistrar()
    {
    }

    protected override void RegisterTestMode()
    {
        GameModeRegistry.six(GameModeType.TestMode, ThisBootstrap);
    }
}
