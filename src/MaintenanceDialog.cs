/*
 * Maintenance notice that shows the given reason in bodyText and runs a caller-supplied action
 * when a QuitGame button signal arrives.
 */
using System;
using Svelto.SignalChain;
using UnityEngine;

public sealed class MaintenanceDialog : MonoBehaviour, IChainListener
{
    public UILabel bodyText;

    Action _callback;

    void Awake()
    {
        if (bodyText == null)
            Utility.Console.LogException(new Exception(StringResolver.ResolveString(1518540094)));
        // Unlocks and shows the cursor so the dialog's button can be clicked.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    internal void SetBodyText(string reason)
    {
        bodyText.text = reason;
    }

    public void Listen(object data)
    {
        ParseMessage(data);
    }

    void ParseMessage(object data)
    {
        if (data is ButtonType buttonType)
        {
            // Only QuitGame runs the callback; other data is ignored, and SetButtonCallback must
            // have been called first.
            if (buttonType == ButtonType.QuitGame)
            {
                _callback(); //exit the game
            }
        }
    }

    internal void SetButtonCallback(Action OnButtonPressed)
    {
        _callback = OnButtonPressed;
    }
}
