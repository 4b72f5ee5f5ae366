internal sealed class ScreenFader : GameObjectScreen
{
    public override GuiScreens GetScreenType()
    {
        return GuiScreens.GenericPopUp;
    }
}
