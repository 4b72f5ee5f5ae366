internal sealed class LevelLoader : GameObjectScreen
{
    public override GuiScreens GetScreenType()
    {
        return GuiScreens.BattleCountdown;
    }
}
