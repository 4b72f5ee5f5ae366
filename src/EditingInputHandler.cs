using Rewired;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class EditingInputHandler : ComponentBase, IInputComponent, IComponent
{
    [Inject] internal OverlayProvider TaskFactory { get; set; }
    [Inject] internal GameStateStore ShortCutController { get; set; }
    [Inject] internal ICursorMode CursorModeController { get; set; }
    private aci _overlay;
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

    public void ShowPurchaseDialog(string a)
    {
        if (_overlay != null && _overlay.__n6451c425cb9238b7b650ca50())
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

        _previousShortCutMode = ShortCutController.__n3e2b3b5ce5241b446783add9();
        ShortCutController.__nb4a40c877ad4fe58ba196029(ShortCutMode.NoKeyboardInputAllowed);
        if (_overlay == null) _overlay = TaskFactory.CreateOverlay();
        _overlay.__n54ee480e13f7512044410c58(CloseOverlay);
        _overlay.__n1512a9f0fcfe92a4c940b5d1(a);
    }

    private void CloseOverlay()
    {
        if (_overlay != null && _overlay.__n6451c425cb9238b7b650ca50())
        {
            ShortCutController.__nb4a40c877ad4fe58ba196029(_previousShortCutMode);
            _overlay.__n6ea4bb7eed6d6e34a68e633b();
            _overlay.__nfb3a2bcf24e4e85a875e8cd5(CloseOverlay);
        }
    }
}
