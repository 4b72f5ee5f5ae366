using Svelto.IoC;

internal sealed class AimAssist
{
    private HUDChatWidget _receiver;
    private bool _visible;
    private string _inputText = string.Empty;

    [Inject]
    internal ChatPresenterBase Presenter { private get; set; }

    public void InjectReceiver(HUDChatWidget receiver)
    {
        _receiver = receiver;
    }

    public bool HasReceiver()
    {
        return _receiver != null;
    }

    public bool IsVisible()
    {
        return _visible;
    }

    public string GetInputText()
    {
        return _inputText;
    }

    public void DisplayMessage(TimedNotice message)
    {
        if (_receiver != null)
        {
            _receiver.AddMessage(message, false);
        }
    }

    public void DisplayMessages(TimedNotice[] messages)
    {
        if (_receiver != null)
        {
            _receiver.SetMessages(messages ?? new TimedNotice[0], false);
        }
    }

    public void FlashChannelToggle(ChatChannels.ChannelType channelType, TimedNotice message, int slot)
    {
        if (_receiver == null)
        {
            return;
        }
        if (channelType == ChatChannels.ChannelType.Platoon)
        {
            _receiver.StartFlash(HUDChatWidget.ToggleType.Platoon);
        }
        else if (channelType == ChatChannels.ChannelType.Friend && slot >= 0 && slot < 3)
        {
            _receiver.StartFlash(HUDChatWidget.ToggleType.Friend1 + slot);
        }
    }

    public void UpdateEnabledToggles(bool hasPlatoonChannel, bool[] friendSlots)
    {
        if (_receiver == null)
        {
            return;
        }
        _receiver.SetEnabledToggles(hasPlatoonChannel, IsSet(friendSlots, 0), IsSet(friendSlots, 1), IsSet(friendSlots, 2));
    }

    public void StoreInputText(string text)
    {
        _inputText = text ?? string.Empty;
    }

    public void ClearInputText()
    {
        _inputText = string.Empty;
    }

    public void SelectDefaultChatToggle()
    {
        if (_receiver != null && Presenter != null)
        {
            _receiver.SetWidgetToggle(Presenter.DefaultChatType());
        }
    }

    public void SetChatVisible(bool visible)
    {
        _visible = visible;
        if (_receiver != null)
        {
            _receiver.SetUIPanelActive(visible);
        }
    }

    public void SelectChatToggle(ChatType chatType)
    {
        if (_receiver != null)
        {
            _receiver.SetWidgetToggle(chatType);
        }
    }

    public void WidgetVisibilityInitializeMessages()
    {
        if (Presenter != null)
        {
            DisplayMessages(Presenter.GetChannelMessages(null));
        }
    }

    public ChatType GetChatType()
    {
        return Presenter != null ? Presenter.DefaultChatType() : ChatType.Global;
    }

    public bool CanChangeChannels()
    {
        return Presenter != null && Presenter.IsConnected();
    }

    public bool IsChannelSelectable(ChatType chatType)
    {
        return Presenter != null && Presenter.IsChannelActive(chatType);
    }

    public void ChangeChatReceiver(ChatType chatType)
    {
        if (Presenter != null)
        {
            Presenter.SwitchChannel(chatType);
        }
    }

    public int GetChannelCount(ChatChannels.ChannelType channelType)
    {
        return Presenter != null ? Presenter.CountChannelsOfType(channelType) : 0;
    }

    public void SendChat(string text)
    {
        if (Presenter != null && !string.IsNullOrEmpty(text))
        {
            Presenter.SendChat(text);
        }
    }

    private static bool IsSet(bool[] flags, int index)
    {
        return flags != null && index < flags.Length && flags[index];
    }
}
