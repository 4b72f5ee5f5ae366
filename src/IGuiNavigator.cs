internal interface IGuiNavigator
{
    void ShowScreen(GuiScreens screen);

    void HideCurrentScreen();

    void SetShortCutMode(ShortCutMode mode);

    void RegisterScreens(GuiScreenBase[] screens);
}
