/*
 * Runs the in-game chat box: it keeps the recent message list, a row of channel toggles (Global,
 * Platoon and three friend slots) and an edit field that fades between a dim prompt and full
 * opacity. Input arrives by three paths: toggle clicks through WidgetToggleChanged, hotkeys read
 * in Update, and calls from the view and presenter through the internal API. Most requests are
 * only queued as flags and applied in Update, partly only while the panel is enabled.
 * UpdateIsActive runs on each screen change and decides whether the panel shows, whether it is in
 * multiline mode and where it sits vertically.
 */
using System;
using Svelto.IoC;
using Svelto.Context;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// The Chat widget displays the last few chat messages received and allows the user
/// to enter and send chat messages
/// </summary>
public sealed class HUDChatWidget : ChatWidget, IDependencyInjectable, IWaitForFrameworkDestruction
{
	/// <summary>
	/// Each value is also the index of its toggle in the toggles list, so the list in the inspector
	/// must keep this order: Global at 0, Platoon at 1, friends at 2 to 4.
	/// </summary>
	public enum ToggleType
	{
		Global,
		Platoon,
		Friend1,
		Friend2,
		Friend3,
	};


    private const string _greyedTextEntryPrompt = "strEnterToType";
    private const float _messageDuration = 12f;
    private const float editFadedOutAlpha = 0.4f;
    private const float editAlphaFadeTime = 0.5f;
    /// <summary>
    /// Maps a clicked toggle to the channel it selects. There is no Team entry, because Team shares
    /// the Global toggle.
    /// </summary>
    private static Dictionary<ToggleType, ChatType> toggleTypeToChatType = new Dictionary<ToggleType, ChatType>
    {
        { ToggleType.Global, ChatType.Global }, { ToggleType.Platoon, ChatType.Platoon },
        { ToggleType.Friend1, ChatType.Friend1 }, { ToggleType.Friend2, ChatType.Friend2 }, {ToggleType.Friend3, ChatType.Friend3},
    };
    
	public UISprite editTextBackground;
	public UISprite cursorSprite;
    public List<UIToggle> toggles;

    public Color disabledColor = Color.black;
    public Color chatAvailableColor = Color.gray;
    
    /// <summary>
    /// Local Y the panel is moved to when the current screen is BattleCountdown, Garage or
    /// BuildMode, as set in UpdateIsActive.
    /// </summary>
    public float panelYBattleCountDown = 30f;
    public float panelYMothership = 200f;
    public float panelYGarage = 200f;

    /// <summary>
    /// The edit field's alpha moves from _currEditAlpha toward _goalEditAlpha each frame in
    /// UpdateEditAlpha.
    /// </summary>
    private float _goalEditAlpha;
    private float _currEditAlpha;
    /// <summary>
    /// Text placed into the edit field the next time it becomes visible, then cleared;
    /// StartSendPrivateMessage fills it.
    /// </summary>
    private string _queuedText = string.Empty;
    /// <summary>
    /// Toggle availability waits here until UpdateEnabledColliders applies it on a frame when the
    /// panel is enabled.
    /// </summary>
    private bool _updateEnabledQueue = false;
    private bool _queuedPlatoonEnabled = false;
    private bool _queuedFriend1Enabled = false;
    private bool _queuedFriend2Enabled = false;
    private bool _queuedFriend3Enabled = false;
    /// <summary>
    /// A channel change requested by SetWidgetToggle or SelectNextChannel; UpdateChatToggle applies
    /// it and clears the flag.
    /// </summary>
    private bool _toggleChangeQueued = false;
    private ChatType _currentChatType = ChatType.Global;
    private ChatType _newChatType;

    private bool _isInPlatoon;
    private bool _chatInputEnabled = true;


    void IDependencyInjectable.OnDependenciesInjected()
    {
        OnDependenciesInjected();

        guiInputController.OnScreenOpened(UpdateIsActive);
        this.display.SetChatWidget(this);

        // Messages expire after _messageDuration, so each one stays visible for 12 seconds.
        this._maxMessageAge = _messageDuration;

        //Set so that the toggle colors will update
        _updateEnabledQueue = true;

        this.view.InjectReceiver(this);
        if (base.enabled)
        {
            this.view.WidgetVisibilityInitializeMessages();
        }

        {
            // Queues the view's current channel so the matching toggle is switched on during the
            // first Update.
            this.SetWidgetToggle(this.view.GetChatType());
        }
    }

    [Inject]
    internal CursorController inputController
    {
        private get;
        set;
    }

    [Inject]
    internal ChatScreenPresenter display
    {
        private get;
        set;
    }

    [Inject]
    internal GameStateService gameStateClient
    {
        private get;
        set;
    }

    [Inject]
    internal FriendSlots friendChat
    {
        private get;
        set;
    }


    public void OnFrameworkDestroyed()
    {
        guiInputController.OnScreenClosed(UpdateIsActive);
    }



    /// <summary>
    /// Turns off both the panel's rendering and the edit field's collider, so a hidden chat box
    /// can't be clicked into.
    /// </summary>
    public void SetUIPanelActive(bool newState)
	{
		panel.enabled = newState;
		editText.GetComponent<Collider>().enabled = newState;
	}

	/// <summary>
	/// Called when a toggle changes. It finds the active toggle, stops its flashing, asks the view
	/// to switch channel and records the new channel.
	/// </summary>
	public void WidgetToggleChanged()
	{
		UIToggle activeToggle = UIToggle.GetActiveToggle(14);

		if (activeToggle == null)
		{
			return;
		}

		int toggleIndex = toggles.IndexOf(activeToggle);

		// IndexOf returns -1 for a toggle that is not in this widget's list; such toggles are
		// ignored.
		if (toggleIndex < (int) ToggleType.Global)
		{
			return;
		}
	
		StopFlash((ToggleType)toggleIndex);

        ChatType selectedChatType = toggleTypeToChatType[(ToggleType)toggleIndex];
        TogglePressed(selectedChatType);
        _currentChatType = selectedChatType;
	}
	
	/// <summary>
	/// Compares against the last queued values, so repeated calls with the same state cost nothing.
	/// _isInPlatoon is updated every time because the Platoon hotkey reads it directly.
	/// </summary>
	public void SetEnabledToggles(bool isInPlatoon, bool isOnFriend1Team, bool isOnFriend2Team, bool isOnFriend3Team)
	{
        _isInPlatoon = isInPlatoon;
        //Only queue it if at least one does not match (save on processing time)
		if ( _queuedPlatoonEnabled != isInPlatoon
            || _queuedFriend1Enabled != isOnFriend1Team
            || _queuedFriend2Enabled != isOnFriend2Team
            || _queuedFriend3Enabled != isOnFriend3Team)
		{
			_updateEnabledQueue = true;
			_queuedPlatoonEnabled = isInPlatoon;			
			_queuedFriend1Enabled = isOnFriend1Team;
			_queuedFriend2Enabled = isOnFriend2Team;
            _queuedFriend3Enabled = isOnFriend3Team;
        }
	}

	/// <summary>
	/// Does nothing while a hide is pending. In single-line mode it opens the Chat screen; in
	/// multiline mode it only drops the forced focus.
	/// </summary>
	public void ChatToggle()
	{
		if (_hideQueued == false)
		{
            if (_multilineMode == false)
			{
				guiInputController.OpenScreen(GuiScreens.Chat);
			}
			else
			{
				ClearForceFocus();
			}
		}
	}

	public void OnSelected(bool isSelected)
	{
		if (isSelected)
		{
			ForceFocus();
		}
		else
		{
			// Hiding waits for Update, which clears the UI selection and fades the edit field out.
			_hideQueued = true;
		}
	}

    #region Internal API
    internal void SetChatInputEnabled(bool enabled)
    {
        _chatInputEnabled = enabled;
    }

    internal bool IsSelected()
    {
        return _chatSelected;
    }

    internal void SetSelected(bool selected)
    {
        // OnSelected runs before _chatSelected changes, so during that call the flag still holds
        // the old state.
        OnSelected(selected);
        _chatSelected = selected;
        UpdateChatModeString();
    }

    internal void EnableMultilineMode(bool newState)
    {
        _multilineMode = newState;
    }

    /// <summary>
    /// Only records the request; UpdateChatToggle moves the toggle on a later frame while the panel
    /// is enabled.
    /// </summary>
    internal void SetWidgetToggle(ChatType newChatType)
    {
        _toggleChangeQueued = true;
        _newChatType = newChatType;
    }

    /// <summary>
    /// Copies the three friend slot labels from friendChat onto toggles 2 to 4, with slot i going
    /// to toggle i + 2.
    /// </summary>
    internal void UpdateFriendLabels()
    {
        //This is the count of toggles. 0 is Global, 1 is Platoon, the friend labels are 2-4
        if (toggles.Count < (int)ToggleType.Friend3 + 1)
        {
            return;
        }

        for (int i = 0; i < 3; i += 1)
        {
            ChatFlasher toggleFlasher = toggles[i + 2].GetComponent<ChatFlasher>();
            toggleFlasher.SetLabel(this.friendChat.GetSlotLabel(i));
        }
    }

    /// <summary>
    /// The Global toggle never flashes. The friend labels are refreshed first so a flashing slot
    /// shows its current name.
    /// </summary>
    internal void StartFlash(ToggleType toggle)
    {
        if (toggle == ToggleType.Global)
        {
            return;
        }
        ChatFlasher toggleFlasher = toggles[(int) toggle].GetComponent<ChatFlasher>();

        UpdateFriendLabels();

        if (toggleFlasher != null)
        {
            toggleFlasher.ShouldFlash(true);
        }
    }

    internal void AddMessage(TimedNotice msg, bool forceChatDisplay)
    {
        _messages.Add(msg);
        DisplayMessageLog(forceChatDisplay);
    }

    /// <summary>
    /// Replaces the whole message list with a copy of the array rather than appending to it.
    /// </summary>
    internal void SetMessages(TimedNotice[] msgs, bool forceChatDisplay)
    {
        _messages = new List<TimedNotice>(msgs);
        DisplayMessageLog(forceChatDisplay);
    }

    /// <summary>
    /// Steps through ChatType values forward or backward, wrapping at both ends, until the view
    /// reports one as selectable. It tries at most count - 1 candidates, which covers every value
    /// except the current one. Example with five values (max 4): starting at 4 and going forward
    /// gives 0, then 1, and so on until one is selectable. Nothing is queued if none is selectable.
    /// </summary>
    internal void SelectNextChannel(bool selectNext = true)
    {
        bool optionValid = false;
        uint numOptions = 0;
        int maxEnumValue = (Enum.GetValues(typeof(ChatType)).Length - 1);

        int option = (int)_currentChatType;
        while (!optionValid && numOptions < maxEnumValue)
        {
            if (selectNext)
            {
                option = option + 1;
            }
            else
            {
                option = option - 1;
            }
            if (option > maxEnumValue)
            {
                option = 0;
            }
            else if (option < 0)
            {
                option = maxEnumValue;
            }
            optionValid = view.IsChannelSelectable((ChatType)option);
            numOptions += 1;
        }
        if (optionValid && option != (int)_currentChatType)
        {
            SetWidgetToggle((ChatType)option);
        }
    }

    /// Set up how to handle a PM
    internal void StartSendPrivateMessage(string name)
    {
        editText.isSelected = true;
        _queuedText = string.Format("/pl {0} ", name);
    }
    #endregion

    /// <summary>
    /// This is added to so that if other screens become visible the panel will hide
    /// </summary>
    private void UpdateIsActive()
    {
        if (ShouldBeActive())
        {
            SetUIPanelActive(true);
            EnableMultilineMode(true);

			// Selecting again when the field is already selected is skipped.
			if (!editText.isSelected)
			{
				editText.isSelected = true;
			}
			
			SetSelected(true);

            if (guiInputController.GetCurrentScreen() == GuiScreens.BattleCountdown)
            {
                Vector3 pos = panel.transform.localPosition;
                pos.y = panelYBattleCountDown;

                panel.transform.localPosition = pos;
            }
        }
        else if (guiInputController.IsTransitioning())
        {
            SetUIPanelActive(true);
            EnableMultilineMode(false);

            Vector3 pos = panel.transform.localPosition;
            if (guiInputController.GetCurrentScreen() == GuiScreens.Garage)
            {
                pos.y = panelYGarage;

                panel.transform.localPosition = pos;
            }
            else if (guiInputController.GetCurrentScreen() == GuiScreens.BuildMode)
            {
                pos.y = panelYMothership;

                panel.transform.localPosition = pos;
            }
        }
        else if (guiInputController.GetCurrentScreen() != GuiScreens.Chat)
        {
            SetUIPanelActive(false);
        }
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the stats-visible check applies only to
    /// BattleStatsScreen; BattleCountdown alone is enough.
    /// </summary>
    private bool ShouldBeActive()
    {
        bool match = true;
        return guiInputController.GetCurrentScreen() == GuiScreens.BattleCountdown
               || guiInputController.GetCurrentScreen() == GuiScreens.BattleStatsScreen && gameStateClient.IsStatsScreenVisible() == match;
    }


	private void StopFlash(ToggleType toggle)
	{
		if (toggle == ToggleType.Global)
		{
			return;
		}
		ChatFlasher toggleFlasher = toggles[(int)toggle].GetComponent<ChatFlasher>();
		if (toggleFlasher != null)
		{
			toggleFlasher.ShouldFlash(false);
		}
	}

	/// <summary>
	/// Starts with the localized prompt and every edit part dimmed to editFadedOutAlpha (0.4).
	/// </summary>
	private void Start()
	{
        editText.value = StringTableBase<StringTable>.Instance.GetString(_greyedTextEntryPrompt);
        editText.label.alpha = editFadedOutAlpha;
        tabText.alpha = editFadedOutAlpha;
        editTextBackground.alpha = editFadedOutAlpha;
        cursorSprite.alpha = editFadedOutAlpha;
        DisplayMessageLog(false);
    }

    private void OnEnable()
    {
        if (view != null)
        {
            this.view.WidgetVisibilityInitializeMessages();
        }

        // Jumps straight to the goal alpha and forces it onto the sprites, so a widget that is
        // enabled again shows no leftover fade.
        _currEditAlpha = _goalEditAlpha;
        UpdateEditAlpha(true);
        // Added in OnEnable and removed in OnDisable, so the prompt is only re-localized while the
        // widget is active.
        Localization.onLocalize += onLocalize;
    }
    
    private void OnDisable()
    {
        Localization.onLocalize -= onLocalize;
    }

    private void onLocalize()
    {
        editText.value = StringTableBase<StringTable>.Instance.GetString(_greyedTextEntryPrompt);
        UpdateChatModeString();
    }

    /// <summary>
    /// Asks the view to switch channel only if the view allows channel changes and the channel can
    /// be selected; otherwise the request is dropped.
    /// </summary>
    private void TogglePressed(ChatType chatType)
	{
        if (view.CanChangeChannels() == false)
        {
            return;
        }
        if (!view.IsChannelSelectable(chatType))
        {
            return;
        }

        this.view.ChangeChatReceiver(chatType);
	}

    private bool IsEditVisible()
    {
        return _chatSelected;
    }

    private void UpdateChatToggle()
    {
        if (!panel.enabled)
        {
            return;
        }

		// Team and Global share the Global toggle, so moving between them changes the receiver
		// here, because the toggle itself would not change. Example: a request for Team while on
		// Global calls ChangeChatReceiver(Team) and turns on toggle 0.
		if (_toggleChangeQueued)
		{
			ToggleType toggle = ToggleType.Global;
			switch (_newChatType)
			{
				case ChatType.Friend1:
					toggle = ToggleType.Friend1;
					break;
				case ChatType.Friend2:
					toggle = ToggleType.Friend2;
					break;
                case ChatType.Friend3:
                    toggle = ToggleType.Friend3;
                    break;
                case ChatType.Global:
					if (_currentChatType == ChatType.Team)
					{
                        this.view.ChangeChatReceiver(ChatType.Global);
                    }
					toggle = ToggleType.Global;
					break;
				case ChatType.Team:
					if (_currentChatType == ChatType.Global)
					{
                        this.view.ChangeChatReceiver(ChatType.Team);
                    }
					toggle = ToggleType.Global;
					break;
                case ChatType.Platoon:
                    toggle = ToggleType.Platoon;
                    break;
				default:
					// A ChatType with no case here throws, so each new channel type needs a case.
					throw new Exception("Missing ChatType in queued toggle state");
            }

            // Turning on the target toggle and stopping its flash makes the newly selected channel
            // stop signalling unread messages.
            toggles[(int) toggle].value = true;
			ChatFlasher toggleFlasher = toggles[(int)toggle].GetComponent<ChatFlasher>();
			if (toggleFlasher != null)
			{
				toggleFlasher.ShouldFlash(false);
			}

			_toggleChangeQueued = false;
			_currentChatType = _newChatType;
        }

		if ((this.guiInputController.GetHelpScreenPrivilegedInput() != HelpScreenFeatures.None
            && UIInput.selection == null)
			|| (UIInput.selection != null && UIInput.selection.onSubmit.Count == 0))
		{
			if (RewiredInput.GetInstance().GetButtonDown(""))
			{
				if (editText.isSelected)
				{
					string text = editText.value;
                    ProcessEditText(text);
					editText.isSelected = false;
				}
				else
				{
					editText.isSelected = true;
				}
			}
			else if (RewiredInput.GetInstance().GetButtonDown(""))
			{
				if (editText.isSelected)
				{
					this.guiInputController.CloseAllScreens();
				}
			}
		}
    }

	/// <summary>
	/// Moves the alpha toward the goal at 1 / editAlphaFadeTime = 2 units per second and clamps at
	/// the goal, so a fade from 0.4 to 1.0 takes 0.3 seconds. With force set and no difference, the
	/// value stays at the goal but is written to the sprites again.
	/// </summary>
	private void UpdateEditAlpha(bool force)
	{
		float change = _goalEditAlpha - _currEditAlpha;
		if (change != 0.0f || force)
		{
			float newAlpha = _currEditAlpha;
			if (change > 0)
			{
				newAlpha += Time.deltaTime * (1.0f / editAlphaFadeTime);
				if (newAlpha > _goalEditAlpha)
				{
					newAlpha = _goalEditAlpha;
				}
			}
			else
			{
				newAlpha -= Time.deltaTime * (1.0f / editAlphaFadeTime);
				if (newAlpha < _goalEditAlpha)
				{
					newAlpha = _goalEditAlpha;
				}
			}
			
			tabText.alpha = newAlpha;
			editTextBackground.alpha = newAlpha;
            cursorSprite.alpha = newAlpha;
            _currEditAlpha = newAlpha;
		}
	}

	private void UpdateEnabledColliders()
	{
		if (_updateEnabledQueue)
		{
			//last condition is for the 3 friend labels
			if (toggles.Count < (int)ToggleType.Friend3 + 1)
			{
				return;
			}
			// For each of Platoon and Friend1 to Friend3: the available or disabled colour becomes
			// the flasher's normal colour, and the collider is switched to match, so a disabled
			// channel can't be clicked.
			_updateEnabledQueue = false;
			ChatFlasher tempFlasher = toggles[(int)ToggleType.Platoon].GetComponent<ChatFlasher>();
			tempFlasher.SetNormalColor( _queuedPlatoonEnabled ? chatAvailableColor : disabledColor);
            toggles[(int)ToggleType.Platoon].GetComponent<Collider>().enabled = _queuedPlatoonEnabled;

			tempFlasher = toggles[(int)ToggleType.Friend1].GetComponent<ChatFlasher>();
            tempFlasher.SetNormalColor(_queuedFriend1Enabled ? chatAvailableColor : disabledColor);
            toggles[(int)ToggleType.Friend1].GetComponent<Collider>().enabled = _queuedFriend1Enabled;

			tempFlasher = toggles[(int)ToggleType.Friend2].GetComponent<ChatFlasher>();
            tempFlasher.SetNormalColor(_queuedFriend2Enabled ? chatAvailableColor : disabledColor);
            toggles[(int)ToggleType.Friend2].GetComponent<Collider>().enabled = _queuedFriend2Enabled;

            tempFlasher = toggles[(int)ToggleType.Friend3].GetComponent<ChatFlasher>();
            tempFlasher.SetNormalColor(_queuedFriend3Enabled ? chatAvailableColor : disabledColor);
            toggles[(int)ToggleType.Friend3].GetComponent<Collider>().enabled = _queuedFriend3Enabled;

            this.UpdateFriendLabels();
        }
	}

	/// <summary>
	/// Sets the fade goal (1.0 shown, 0.4 hidden). It swaps the field text between the queued text
	/// and the localized prompt, and always uses up _queuedText.
	/// </summary>
	private void SetEditVisible(bool visible)
	{
		_goalEditAlpha = visible ? 1.0f : editFadedOutAlpha;
        editText.value = visible ? _queuedText : StringTableBase<StringTable>.Instance.GetString(_greyedTextEntryPrompt);
        editText.label.alpha = _goalEditAlpha;
        _queuedText = string.Empty;
        inputController.isEditFieldInFocus = visible;
    }

	protected override void Update()
	{
		base.Update();

        // The chat hotkey cycles channels only while the edit field is shown; holding either Shift
        // cycles backward.
        if (RewiredInput.GetInstance().GetButtonDown("GameplayActionChatHotKey") && IsEditVisible())
        {
            SelectNextChannel(!(RewiredInput.GetInstance().GetKey(KeyCode.LeftShift) || RewiredInput.GetInstance().GetKey(KeyCode.RightShift)));
        }
        // Channel hotkeys and the queued toggle, alpha and availability updates only run while the
        // panel is enabled and chat input is allowed.
        if (panel.enabled && _chatInputEnabled)
        {
            if (RewiredInput.GetInstance().GetButtonUp("GameplayActionChatGlobal"))
            {
                toggles[(int) ToggleType.Global].value = true;
                TogglePressed(ChatType.Global);
                if (_chatSelected == false)
                {
                    guiInputController.OpenScreen(GuiScreens.Chat);
                }
            }
            else if (RewiredInput.GetInstance().GetButtonUp("GameplayActionChatTeam"))
            {
            }
            else if (RewiredInput.GetInstance().GetButtonUp("GameplayActionChatPlatoon"))
            {
                // Platoon needs both an enabled collider (set from the queued platoon state) and
                // _isInPlatoon. Each friend hotkey N also needs at least N friend channels in the
                // view.
                if (toggles[(int) ToggleType.Platoon].GetComponent<Collider>().enabled && _isInPlatoon)
                {
                    toggles[(int) ToggleType.Platoon].value = true;
                    TogglePressed(ChatType.Platoon);
                    if (_chatSelected == false)
                    {
                        guiInputController.OpenScreen(GuiScreens.Chat);
                    }
                }
            }
            else if (RewiredInput.GetInstance().GetButtonUp("GameplayActionChatFriend1"))
            {
                if (toggles[(int)ToggleType.Friend1].GetComponent<Collider>().enabled
                    && this.view.GetChannelCount(ChatChannels.ChannelType.Friend) >= 1)
                {
                    toggles[(int)ToggleType.Friend1].value = true;
                    TogglePressed(ChatType.Friend1);
                    if (_chatSelected == false)
                    {
                        guiInputController.OpenScreen(GuiScreens.Chat);
                    }
                }
            }
            else if (RewiredInput.GetInstance().GetButtonUp("GameplayActionChatFriend2"))
            {
                if (toggles[(int)ToggleType.Friend2].GetComponent<Collider>().enabled
                    && this.view.GetChannelCount(ChatChannels.ChannelType.Friend) >= 2)
                {
                    toggles[(int)ToggleType.Friend2].value = true;
                    TogglePressed(ChatType.Friend2);
                    if (_chatSelected == false)
                    {
                        guiInputController.OpenScreen(GuiScreens.Chat);
                    }
                }
            }
            else if (RewiredInput.GetInstance().GetButtonUp("GameplayActionChatFriend3"))
            {
                if (toggles[(int)ToggleType.Friend3].GetComponent<Collider>().enabled
                    && this.view.GetChannelCount(ChatChannels.ChannelType.Friend) >= 3)
                {
                    toggles[(int)ToggleType.Friend3].value = true;
                    TogglePressed(ChatType.Friend3);
                    if (_chatSelected == false)
                    {
                        guiInputController.OpenScreen(GuiScreens.Chat);
                    }
                }
            }

            UpdateChatToggle();
            UpdateEditAlpha(false);
            UpdateEnabledColliders();
        }

		// Applied here, not where they are requested, so the selection change happens in Update: a
		// pending hide clears the selection and dims the field; a forced focus selects the field
		// and shows it.
		if (_hideQueued)
		{
			UIInput.selection = null;
			SetEditVisible(false);
			ClearForceFocus();
			_hideQueued = false;
		}
		else if (_forceFocusQueued)
		{
			ClearForceFocus();
			UIInput.selection = editText;
			SetEditVisible(true);
		}
	}

    protected override bool ShouldShowTabPrefix()
    {
        // The tab prefix is shown only while the chat is selected.
        return base.ShouldShowTabPrefix() && _chatSelected;
    }

    protected override void ProcessEditText(string text)
    {
        base.ProcessEditText(text);
        // In single-line mode, sending a message turns the background back on and closes every
        // screen, so the player goes straight back to play.
        if (_multilineMode == false)
        {
            guiInputController.SetBackgroundEnabled(true);
            guiInputController.CloseAllScreens();
        }
    }
}
