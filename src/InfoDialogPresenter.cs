using Mothership;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class InfoDialogPresenter : GuiScreenBase, IComponent
{
    private GenericInfoDialogue _dialog;

    [Inject] internal GuiControllerBase ScreenService { private get; set; }

    private GenericErrorData _errorData;

    public ScreenOpenResult __n1512a9f0fcfe92a4c940b5d1()
    {
        if (_errorData != null)
        {
            _dialog.Open(_errorData);
            return ScreenOpenResult.Success;
        }

        return ScreenOpenResult.Failure;
    }

    public bool Hide()
    {
        _dialog.Close();
        return true;
    }

    public bool IsActive()
    {
        if (_dialog == null) return false;
        return _dialog.isOpen;
    }

    public GuiScreens GetScreen()
    {
        return GuiScreens.Info;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode __ne473eb6384a8413cef6cade9()
    {
        return ShortCutMode.NoKeyboardInputAllowed;
    }

    public bool ShowsBackground()
    {
        return true;
    }

    public bool IsModal()
    {
        return false;
    }

    public void EnableBackground(bool a)
    {
    }

    internal void SetDialog(GenericInfoDialogue a)
    {
        _dialog = a;
    }

    public void ShowError(GenericErrorData a)
    {
        _errorData = a;
        ScreenService.__nc7f667d9e6444331a0a0af11(GuiScreens.Info);
    }
}
