internal sealed class HudPanel : GameObjectScreen
{
    public override GuiScreens GetScreenType()
    {
        return GuiScreens.SettingsScreen;
    }
}
