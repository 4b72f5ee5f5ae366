internal sealed class AudioMixer : GameObjectScreen
{
    public override GuiScreens GetScreenType()
    {
        return GuiScreens.TestMode;
    }
}
