using Svelto.Command;
using Svelto.IoC;

internal sealed class SocialPanelCommand : ICommand
{
    [Inject]
    internal GameStateStore ScreenController { private get; set; }

    public void Execute()
    {
        ScreenController.ShowScreen(GuiScreens.Social);
    }
}
