using System.Collections.Generic;
using System.Text;
using Svelto.IoC;
using UnityEngine;

public abstract class ChatWidget : MonoBehaviour
{
    public UIInput editText;
    public UIPanel panel;
    public UILabel tabText;
    public UILabel messageLog;
    public int maxDisplayedMessages = 8;

    private protected List<TimedNotice> _messages = new List<TimedNotice>();
    internal float _maxMessageAge = 10f;
    private protected bool _chatSelected;
    private protected bool _hideQueued;
    private protected bool _multilineMode;
    private protected bool _forceFocusQueued;

    private int _displayedCount = -1;

    [Inject]
    internal GuiInputController guiInputController { private protected get; set; }

    [Inject]
    internal AimAssist view { private protected get; set; }

    internal bool IsChatEnabled()
    {
        return enabled && gameObject.activeInHierarchy && panel != null && editText != null;
    }

    internal void CancelInput()
    {
        if (editText != null)
        {
            editText.value = string.Empty;
            editText.isSelected = false;
        }
        _forceFocusQueued = false;
        _hideQueued = true;
    }

    internal string GetDisplayedLog()
    {
        return messageLog != null ? messageLog.text : string.Empty;
    }

    protected void OnDependenciesInjected()
    {
        if (editText != null)
        {
            editText.onSubmit.Add(new EventDelegate(OnSubmit));
        }
    }

    protected void ForceFocus()
    {
        _forceFocusQueued = true;
    }

    protected void ClearForceFocus()
    {
        _forceFocusQueued = false;
    }

    protected void UpdateChatModeString()
    {
        if (tabText == null)
        {
            return;
        }
        tabText.text = ShouldShowTabPrefix() && view != null ? "[" + view.GetChatType() + "]" : string.Empty;
    }

    protected void DisplayMessageLog(bool forceDisplay)
    {
        StringBuilder log = new StringBuilder();
        int shown = 0;
        float now = Time.time;
        for (int i = _messages.Count - 1; i >= 0 && shown < maxDisplayedMessages; i--)
        {
            TimedNotice message = _messages[i];
            if (!forceDisplay && !_chatSelected && now - message.createdTime > _maxMessageAge)
            {
                break;
            }
            log.Insert(0, message.ToString() + "\n");
            shown++;
        }
        _displayedCount = shown;
        if (messageLog != null)
        {
            messageLog.text = log.ToString().TrimEnd('\n');
        }
    }

    protected virtual void Update()
    {
        if (_chatSelected || _messages.Count == 0)
        {
            return;
        }
        int visible = 0;
        float now = Time.time;
        for (int i = _messages.Count - 1; i >= 0 && visible < maxDisplayedMessages; i--)
        {
            if (now - _messages[i].createdTime > _maxMessageAge)
            {
                break;
            }
            visible++;
        }
        if (visible != _displayedCount)
        {
            DisplayMessageLog(false);
        }
    }

    protected virtual bool ShouldShowTabPrefix()
    {
        return tabText != null;
    }

    protected virtual void ProcessEditText(string text)
    {
        if (!string.IsNullOrEmpty(text) && text.Trim().Length > 0 && view != null)
        {
            view.SendChat(text.Trim());
        }
        if (editText != null)
        {
            editText.value = string.Empty;
        }
    }

    private void OnSubmit()
    {
        ProcessEditText(editText.value);
    }
}
