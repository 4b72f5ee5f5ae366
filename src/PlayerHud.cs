internal sealed class PlayerHud : GameObjectScreen
{
    public override GuiScreens GetScreenType()
    {
        return GuiScreens.PlayerHUD;
    }
}
