using Svelto.IoC;

internal sealed class AudioMixer : GameObjectScreen
{
    [Inject]
    internal IGameModeSelector DesiredGameMode { private get; set; }

    [Inject]
    internal CommandBuilder CommandFactory { private get; set; }

    public override GuiScreens GetScreenType()
    {
        return GuiScreens.TestMode;
    }

    public override bool Hide()
    {
        base.Hide();
        if (DesiredGameMode.IsModeSet() && DesiredGameMode.GetMode() == GameModeType.TestMode)
        {
            CommandFactory.Build<GameStartCommand>().Execute();
        }
        return true;
    }
}
