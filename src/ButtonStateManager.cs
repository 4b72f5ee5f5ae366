using System.Collections.Generic;
using UnityEngine;

internal sealed class ButtonStateManager
{
    private readonly UIButton[] _buttons;
    private readonly GameObject _lockGameObject;
    private readonly GameObject _unlockedGameObject;
    private readonly UILabel _lockInfoLabel;
    private readonly Dictionary<GameModeAvailabilityState, string> _lockMessageKeys = new Dictionary<GameModeAvailabilityState, string>();

    public ButtonStateManager(UIButton[] buttons, GameObject lockGameObject, GameObject unlockedGameObject, UILabel lockInfoLabel)
    {
        _buttons = buttons ?? new UIButton[0];
        _lockGameObject = lockGameObject;
        _unlockedGameObject = unlockedGameObject;
        _lockInfoLabel = lockInfoLabel;
    }

    public void AddLockMessageInfo(GameModeAvailabilityState state, string messageKey)
    {
        _lockMessageKeys[state] = messageKey;
    }

    public void SetButtonState(GameModeAvailabilityState state)
    {
        bool unlocked = state == GameModeAvailabilityState.Enabled;
        for (int i = 0; i < _buttons.Length; i++)
        {
            if (_buttons[i] != null)
            {
                _buttons[i].enabled = unlocked;
            }
        }
        if (_lockGameObject != null)
        {
            _lockGameObject.SetActive(!unlocked);
        }
        if (_unlockedGameObject != null)
        {
            _unlockedGameObject.SetActive(unlocked);
        }
        if (_lockInfoLabel != null)
        {
            string messageKey;
            if (!unlocked && _lockMessageKeys.TryGetValue(state, out messageKey))
            {
                _lockInfoLabel.text = Localization.Get(messageKey);
            }
            else
            {
                _lockInfoLabel.text = string.Empty;
            }
        }
    }
}
