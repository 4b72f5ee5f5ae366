/*
 * Shows a generic error dialog as the Info GUI screen. ShowError stores the data and asks the
 * screen service to open the screen. GetOpenResult then opens the dialog with that data, or
 * reports failure if none was stored.
 */
using Mothership;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class InfoDialogPresenter : GuiScreenBase, IComponent
{
    private GenericErrorDialogue _dialog;

    [Inject] internal GuiControllerBase ScreenService { private get; set; }

    private GenericErrorData _errorData;

    /// <summary>
    /// The dialog must be set through SetDialog before this runs with data; only IsActive checks
    /// for an unset dialog.
    /// </summary>
    public ScreenOpenResult GetOpenResult()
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

    public GuiScreens GetScreenType()
    {
        return GuiScreens.Info;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        // Keyboard shortcuts are blocked while the dialog is open.
        return ShortCutMode.NoKeyboardInputAllowed;
    }

    public bool HasBackground()
    {
        return true;
    }

    public bool RequiresCursorUnlock()
    {
        return false;
    }

    public void EnableBackground(bool a)
    {
    }

    internal void SetDialog(GenericErrorDialogue a)
    {
        _dialog = a;
    }

    public void ShowError(GenericErrorData a)
    {
        // The data stays stored after closing, so later opens reuse the last error.
        _errorData = a;
        ScreenService.ShowScreen(GuiScreens.Info);
    }
}
