internal sealed class NotificationCenter : GameObjectScreen
{
    public override GuiScreens GetScreenType()
    {
        return GuiScreens.ForgeScreen;
    }
}
