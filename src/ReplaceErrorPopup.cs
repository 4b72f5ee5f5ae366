/*
 * Shows a countdown error dialog from the ticker loop and reports when it closes. Show records the
 * countdown and callback and marks the state as starting. Once Activate has been called, the next
 * Tick shows the dialog a single time and moves to the ongoing state, where Tick does nothing
 * further. When the dialog's action fires, the state resets to inactive and the callback receives
 * true, so a later Show can start the cycle again.
 */
using Svelto.IoC;

sealed class ReplaceErrorPopup : Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
    public ReplaceErrorPopup()
    {

    }

    [Inject]
    public InfoDialogPresenter DialogService {private get; set;}

    internal void Activate()
    {
        // Until this is called, Tick ignores every state, so a Show made earlier waits here.
        _active = true;
    }

    internal void Show(int countdownDelay, System.Action<bool> onFinishing)
    {
		_countdownFrom = countdownDelay;
		_onFinishing = onFinishing;
		_delayState = PopupState.DELAY_STARTING;
    }

    public void Tick(float deltaSec)
    {
        if (!_active)
        {
            return;
        }

        switch (_delayState)
        {
            case PopupState.DELAY_STARTING:
            {
                ShowErrorMessage();
                _delayState = PopupState.DELAY_ONGOING;
                break;
            }
        }
    }

    void ShowErrorMessage()
    {
        string replaceStrSP;
        // A countdown of exactly 1 picks a different string-table entry from other values. Both
        // fill the same placeholder with the number.
        if (_countdownFrom == 1)
        {
            replaceStrSP = StringTableBase<StringTable>.Instance.GetReplaceString(StringResolver.ResolveString(1518588633), StringResolver.ResolveString(1518588605), _countdownFrom.ToString());
        }
        else
        {
            replaceStrSP = StringTableBase<StringTable>.Instance.GetReplaceString(StringResolver.ResolveString(1518588586), StringResolver.ResolveString(1518588605), _countdownFrom.ToString());
        }

        // The dialog's action is bound to ReconnectionDelayCountdownFinished, which is the path
        // that reaches the finishing callback.
        GenericErrorData genericErrorData = new GenericErrorData(
            StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518588559)), replaceStrSP,
            StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518579344)),
            ReconnectionDelayCountdownFinished);

        DialogService.ShowError(genericErrorData);
    }

    void DelayCallback(bool skip)
    {
        _delayState = PopupState.DELAY_INACTIVE;
        _onFinishing(skip);
    }

    void ReconnectionDelayCountdownFinished()
    {
        DelayCallback(true);
    }

    enum PopupState
    {
        DELAY_INACTIVE,
        DELAY_STARTING,
        DELAY_ONGOING
    }

    bool _active;
    PopupState _delayState = PopupState.DELAY_INACTIVE;
    int _countdownFrom;
    System.Action<bool> _onFinishing;
}
