/*
 * Handles purchase and quit input during editing by toggling a purchase overlay. It saves the
 * keyboard shortcut mode before showing the overlay and restores it when closing. Only the first
 * non-zero axis, in the order crates, premium, quit, acts on a given input.
 */
using Rewired;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class EditingInputHandler : ComponentBase, IInputComponent, IComponent
{
    [Inject] internal OverlayProvider TaskFactory { get; set; }
    [Inject] internal GameStateStore ShortCutController { get; set; }
    [Inject] internal ICursorMode CursorModeController { get; set; }
    private IXsollaScreenMediator _overlay;
    private ShortCutMode _previousShortCutMode = ShortCutMode.AllShortCuts;

    public void HandleEditingInput(InputEditingData inputEditingData)
    {
        if (inputEditingData[EditingInputAxis.PURCHASE_CRATES] != 0f)
        {
            ShowPurchaseDialog(StringResolver.ResolveString(1518535211));
        }
        else if (inputEditingData[EditingInputAxis.PURCHASE_PREMIUM] != 0f)
        {
            ShowPurchaseDialog(StringResolver.ResolveString(1518535169));
        }
        else if (inputEditingData[EditingInputAxis.QUIT] != 0f)
        {
            CloseOverlay();
        }
    }

    /// <summary>
    /// Pressing a purchase input while the overlay is shown closes it instead. On the macOS and
    /// Linux players, an unusable Steam or a disabled Steam overlay shows an error window and opens
    /// nothing.
    /// </summary>
    public void ShowPurchaseDialog(string a)
    {
        if (_overlay != null && _overlay.IsShown())
        {
            CloseOverlay();
            return;
        }

        if ((UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.LinuxPlayer) &&
            (!SteamSessionHub.GetSteamRetrieval().CanSteamBeUsed() || !Steamworks.SteamUtils.IsOverlayEnabled()))
        {
            ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518535672)), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518535646)), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518535600))), null, true);
            return;
        }

        _previousShortCutMode = ShortCutController.GetShortCutMode();
        ShortCutController.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        // The overlay is created once and reused. Each Show adds the fetch-failure handler, and
        // CloseOverlay removes it, so the handler is attached at most once at a time.
        if (_overlay == null) _overlay = TaskFactory.CreateOverlay();
        _overlay.OnFetchFailed += CloseOverlay;
        _overlay.Show(a);
    }

    /// <summary>
    /// Does nothing unless the overlay is currently shown, so the saved shortcut mode is restored
    /// only once per open.
    /// </summary>
    private void CloseOverlay()
    {
        if (_overlay != null && _overlay.IsShown())
        {
            ShortCutController.SetShortCutMode(_previousShortCutMode);
            _overlay.Hide();
            _overlay.OnFetchFailed -= CloseOverlay;
        }
    }
}
