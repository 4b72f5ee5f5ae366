internal sealed class Localizer : GameObjectScreen
{
    public override GuiScreens GetScreenType()
    {
        return GuiScreens.RecyclerScreen;
    }
}
