using System;
using Rewired;
using UnityEngine;

public partial class InputRemapPollerRewired
{
    private bool PollKeyboard()
    {
        var player = ReInput.players.GetPlayer(playerId);
        if (player == null) return false;

        foreach (KeyCode keyCode in Enum.GetValues(typeof(KeyCode)))
        {
            if (Input.GetKeyDown(keyCode))
            {
                if (!IsKeyboardKeyAllowed(keyCode)) return false;

                controllerInfo = player.controllers.polling.PollControllerForFirstButton(controllerType, teamId);
                return controllerInfo.success;
            }
        }
        return false;
    }
}
