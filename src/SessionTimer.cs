internal sealed class SessionTimer : GameObjectScreen
{
    public override GuiScreens GetScreenType()
    {
        return GuiScreens.EnterPlanetDialogue;
    }
}
