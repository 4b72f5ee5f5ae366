/*
 * Shows a modal error window for a service error message. The command expects Inject to be given a
 * ServiceErrorMessage before Execute runs. Execute resumes aiming, logs the error, looks up the
 * title and body, blocks keyboard shortcuts and opens the window. Closing the window runs
 * ExitErrorWindow.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class ErrorDisplayCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ServiceErrorMessage _commandData;

    bool _returnTriggered;

    [Inject]
    internal IGuiNavigator InputModeController { private get; set; }
    
    [Inject]
    internal CommandBuilder CommandBuilder { private get; set; }
    
    [Inject]
    internal AimPointTicker Hud { private get; set; }
    
    [Inject]
    internal PlayerRosterService Session { private get; set; }
    
    [Inject]
    internal IShop GameState { private get; set; }
    
    [Inject]
    internal IEffectsPool ErrorSource { private get; set; }
    
     public ICommand Inject(object data)
     {
        // Any other type of data leaves this null, and Execute would then fail when it reads
        // errorCode.
        _commandData = data as ServiceErrorMessage;
        return this;
     }
    
    public void Execute()
    {
        Hud.ResumeAiming();

        Utility.Console.Log(StringResolver.ResolveString(1518590049) + StringTableBase<StringTable>.Instance.GetString(_commandData.errorCode + ErrorStringKeys.TitleSuffix));

        string errorText;
        string errorTitle;

        // A custom-string error carries its own body text, so only the title comes from
        // localization.
        if (_commandData.errorCode == AntiCheatErrorCode.STR_ERR_CUSTOM_STRING) // Special case to support custom error text.
        {
            errorTitle = Localization.Get("STR_ERR_CUSTOM_TITLE");
            errorText = _commandData.customMessage;
        }
        else
        {
            // Both lookup keys are the error code with a suffix appended, so each code needs a
            // title entry and a text entry in the string table.
            errorTitle = StringTableBase<StringTable>.Instance.GetString(_commandData.errorCode + ErrorStringKeys.TitleSuffix);
            errorText = StringTableBase<StringTable>.Instance.GetString(_commandData.errorCode + ErrorStringKeys.TextSuffix);
        }
        
        var errorData = new GenericErrorData(errorTitle, errorText,
                                             StringTableBase<StringTable>.Instance.GetString("STR_MAINMENU_GENERIC_OK"),
                                             ExitErrorWindow);

        // Keyboard shortcuts stay blocked while the window is open.
        InputModeController.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        ErrorWindow.ShowErrorWindow(errorData, null, true);
    }
    
    void ExitErrorWindow()
    {
        // The flag lets the callback run SendBonusFlushCommand once, even if the window calls it
        // again.
        if (_returnTriggered == false)
        {
            CommandBuilder.Build<SendBonusFlushCommand>().Inject(true).Execute();
            _returnTriggered = true;
        }
    }
}
