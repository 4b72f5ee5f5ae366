/*
 * Drives a chat panel. It takes a connection from the message source, routes incoming messages to
 * the visible channel or flashes the matching toggle, and sends outgoing text at once or queues it
 * until connected. Initialize must run first: it stores the connection and wires OnConnected.
 * OnConnected wires OnConnectionLost, which wires OnReconnected, and OnFrameworkDestroyed removes
 * these handlers again. currentChannel is shared by nearly every method; most paths tolerate null,
 * and sends fall back to the first channel in the collection. Subclasses supply global and team
 * channel handling and the state refresh through the abstract members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Svelto.ServiceLayer;
using Svelto.Context;
using Svelto.IoC;

internal abstract partial class ChatPresenterBase : ChatModule, IWaitForFrameworkDestruction
{
	/// <summary>
	/// Channel whose messages are displayed. It is null before any selection and after a connection
	/// loss.
	/// </summary>
	protected ChatChannels currentChannel;
	protected bool isVisible;
	/// <summary>
	/// Id of the platoon whose channel was last created. UpdatePlatoonState compares against it to
	/// detect a platoon change, and it is cleared when the player leaves the platoon.
	/// </summary>
	private string currentPlatoonName;
	private ConnectionConfig connection;
	/// <summary>
	/// Sends queued while disconnected; each queued send appends another closure.
	/// OnPendingSendFailed discards the whole queue.
	/// </summary>
	private Action pendingSend;
	/// <summary>
	/// Status from the latest RequestStatus answer, copied into each PlayerSessionInfo built after
	/// a send.
	/// </summary>
	private AbilityKind statusKind;
	private uint statusEnd;
	/// <summary>
	/// Set true on connect; nothing here sets it back to false.
	/// </summary>
	private bool _isReady;

	abstract internal bool IsChatFocused();
	abstract protected void ClearGlobalChannel();
	abstract protected void SendToGlobal();
	abstract protected void SendToTeam();
	abstract protected bool HasGlobalChannel();
	abstract protected bool HasTeamChannel();
	abstract protected bool IsSimulationSession();
	abstract protected void RefreshChatState();

	[Inject]
	public IServiceRequestFactory ServiceRequestFactory { private get; set; }

	public bool IsReady()
	{
		return _isReady;
	}

	private void SetReady(bool ready)
	{
		_isReady = ready;
	}

	public virtual ChatType DefaultChatType()
	{
		return ChatType.Global;
	}

	[Inject]
	internal AimAssist ChatStore { get; set; }

	[Inject]
	internal TelemetrySender ChatCommands { private get; set; }

	[Inject]
	internal ResourcePool ChannelRegistry { private get; set; }

	[Inject]
	internal ChatService ChannelCollection { get; set; }

	[Inject]
	internal NpcDirector WhisperService { get; set; }

	[Inject]
	internal FriendSlots FriendChannels { get; set; }

	[Inject]
	internal TimeScaleController ChatMessageSource { private get; set; }

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	internal IPlayerLevel PlayerLevel { private get; set; }

	[Inject]
	internal PlayerSettingsStore WorldChannelHandler { get; set; }

	[Inject]
	internal IDispatchWorldSwitching WorldSwitching { private get; set; }

	[Inject]
	internal ParticleBank TextFilter { get; set; }

	/// <summary>
	/// Nothing is handled while the world flag is off. Broadcast, whisper and localized messages
	/// pass only when they arrive on the current channel. Blockable messages from ignored names are
	/// dropped. Accepted text is re-decorated unless it is session info, then either shown or
	/// signalled by flashing the toggle of its channel.
	/// </summary>
	public void InvokeHandler(TimedNotice message, object context)
	{
		if (!WorldChannelHandler.GetFlag())
		{
			return;
		}

		if (message is BroadcastMessage || message is WhisperMessage || message is LocalizedString)
		{
			if ((ChatChannels)context != currentChannel)
			{
				return;
			}
		}

		bool accepted = false;
		if (!(message is BlockableMessage))
		{
			accepted = true;
		}
		else if (!ChannelRegistry.IsIgnored(((BlockableMessage)message).GetName()))
		{
			accepted = true;
		}

		if (accepted)
		{
			if (!(message is PlayerSessionInfo))
			{
				message.UpdateText(TextFilter.Decorate(message.GetText()));
			}
			ChatChannels channel = context as ChatChannels;
			if (channel == currentChannel)
			{
				AddMessage(message);
			}
			else if (channel.GetChannelType() == ChatChannels.ChannelType.Friend)
			{
				// Friend-channel messages are cast to PlayerChatMessage, and the sender name picks
				// the friend slot to flash; other channel types flash slot 0.
				int slot = FriendChannels.FindSlotIndex(((PlayerChatMessage)message).descriptor.name);
				ChatStore.FlashChannelToggle(channel.GetChannelType(), message, slot);
			}
			else
			{
				ChatStore.FlashChannelToggle(channel.GetChannelType(), message, 0);
			}
		}
	}

	/// <summary>
	/// Undoes Initialize and the connection handler chain. The channel loop works on a ToArray
	/// snapshot, so releasing channels does not change the sequence being enumerated.
	/// </summary>
	public virtual void OnFrameworkDestroyed()
	{
		UnregisterWorldHandlers();

		ClearGlobalChannel();

		foreach (ChatChannels channel in ChannelCollection.ToArray())
		{
			ChannelCollection.ReleaseChannel(channel, this);
		}

		ChatCommands.UnregisterCommand(StringResolver.ResolveString(1518581112));
		ChatCommands.UnregisterCommand(StringResolver.ResolveString(1518581088));

		connection.OnConnectionChanged().Remove(new EventHandler(OnConnected));
		connection.OnMessageReceived().Remove(new EventHandler(OnConnectionLost));
		connection.OnMessageReceived().Remove(new EventHandler(OnReconnected));
	}

	/// <summary>
	/// Must run before any send or platoon update, because those read connection. If already
	/// connected, OnConnected runs at once; otherwise it waits for the connection-changed event.
	/// </summary>
	protected void Initialize()
	{
		ChatStore.UpdateEnabledToggles(HasPlatoonChannel(), FriendChannels.GetSlotOccupancy());

		connection = ChatMessageSource.GetOrCreateConnection();
		ChatConnectionHolder.StoreConnection(connection);
		if (!connection.IsConnected())
		{
			connection.OnConnectionChanged().Add(new EventHandler(OnConnected));
		}
		else
		{
			OnConnected();
		}
		// OnWorldSwitched unsubscribes itself, so world listeners and settings are set up only on
		// the first switch after Initialize.
		WorldSwitching.OnWorldJustSwitched += OnWorldSwitched;

		// Both command names lead to TryWhisper, each with its own help text from the string
		// table.
		ChatCommands.RegisterCommand(StringResolver.ResolveString(1518581112), TelemetrySender.Command.AccessLevel.All, StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518581098)), new Func<string, bool>(TryWhisper));
		ChatCommands.RegisterCommand(StringResolver.ResolveString(1518581088), TelemetrySender.Command.AccessLevel.All, StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518581064)), new Func<string, bool>(TryWhisper));
	}

	/// <summary>
	/// While disconnected, a closure capturing both texts is queued. OnPendingSendFailed is
	/// installed as the disconnect handler so the queue is cleared and the user told if the
	/// connection fails.
	/// </summary>
	protected virtual void SendChatMessage(string text, string publicText)
	{
		if (IsConnected())
		{
			SendToChannel(text, publicText, false);
		}
		else
		{
			pendingSend += () => SendToChannel(text, publicText, false);
			connection.SetDisconnectHandler(new EventHandler(OnPendingSendFailed));
		}
	}

	/// <summary>
	/// Same flow as SendChatMessage, but the private flag passed to SendToChannel is true.
	/// </summary>
	protected void SendPlatoonMessage(string text, string publicText)
	{
		if (IsConnected())
		{
			SendToChannel(text, publicText, true);
		}
		else
		{
			pendingSend += () => SendToChannel(text, publicText, true);
			connection.SetDisconnectHandler(new EventHandler(OnPendingSendFailed));
		}
	}

	protected void OnWorldSwitched(WorldSwitchMode mode)
	{
		RegisterWorldHandlers();
		WorldChannelHandler.LoadSettings(RequestFactory);
		WorldSwitching.OnWorldJustSwitched -= OnWorldSwitched;
	}

	protected virtual void RegisterWorldHandlers()
	{
		WorldChannelHandler.AddValuesListener(new Action<Dictionary<string, string>, string>(OnValuesChanged));
		WorldChannelHandler.AddNameListener(new Action<string>(OnNameChanged));
	}

	protected virtual void UnregisterWorldHandlers()
	{
		WorldChannelHandler.RemoveValuesListener(new Action<Dictionary<string, string>, string>(OnValuesChanged));
		WorldChannelHandler.RemoveNameListener(new Action<string>(OnNameChanged));
	}

	/// <summary>
	/// Clearing currentChannel makes later sends fall back to the first channel. This handler then
	/// hands over to OnReconnected on the connection-changed event.
	/// </summary>
	protected virtual void OnConnectionLost(object sender, EventArgs e)
	{
		currentChannel = null;
		ChatStore.UpdateEnabledToggles(HasPlatoonChannel(), FriendChannels.GetSlotOccupancy());
		connection.OnConnectionChanged().Add(new EventHandler(OnReconnected));
		connection.OnMessageReceived().Remove(new EventHandler(OnConnectionLost));
	}

	internal void SendChat(string message)
	{
		if (message.StartsWith(StringResolver.ResolveString(1518581033)))
		{
			// Substring(1) strips exactly one character, so the command prefix is treated as a
			// single character.
			ChatCommands.ExecuteCommand(message.Substring(1));
		}
		else
		{
			// Below level 50 a pattern is removed from the text; for example level 49 is filtered,
			// while level 50 sends the text unchanged. The same string is passed as both text and
			// public text.
			uint playerLevel = PlayerLevel.GetPlayerLevel();
			string publicText;
			if (playerLevel < 50u)
			{
				publicText = System.Text.RegularExpressions.Regex.Replace(message, StringResolver.ResolveString(1518581009), string.Empty);
			}
			else
			{
				publicText = message;
			}
			SendChatMessage(publicText, publicText);
		}
	}

	/// <summary>
	/// Friend1 to Friend3 map to friend slots 0 to 2; unlisted types are ignored.
	/// </summary>
	internal void SwitchChannel(ChatType chatType)
	{
		switch (chatType)
		{
		case ChatType.Global:
			SendToGlobal();
			break;
		case ChatType.Team:
			SendToTeam();
			break;
		case ChatType.Platoon:
			SwitchToPlatoon();
			break;
		case ChatType.Friend1:
			OpenFriendChannel(0);
			break;
		case ChatType.Friend2:
			OpenFriendChannel(1);
			break;
		case ChatType.Friend3:
			OpenFriendChannel(2);
			break;
		}
	}

	/// <summary>
	/// Unlike SwitchChannel, an unlisted type throws here.
	/// </summary>
	internal bool IsChannelActive(ChatType chatType)
	{
		switch (chatType)
		{
		case ChatType.Global:
			return HasGlobalChannel();
		case ChatType.Team:
			return HasTeamChannel();
		case ChatType.Platoon:
			return HasPlatoonChannel();
		case ChatType.Friend1:
			return IsFriendSlotFilled(0);
		case ChatType.Friend2:
			return IsFriendSlotFilled(1);
		case ChatType.Friend3:
			return IsFriendSlotFilled(2);
		default:
			throw new Exception(StringResolver.ResolveString(1518573273));
		}
	}

	internal void SetInputText(string text)
	{
		ChatStore.StoreInputText(text);
	}

	/// <summary>
	/// A null channel is resolved by GetChannelMessages, which may return null; that result goes to
	/// DisplayMessages unchanged.
	/// </summary>
	internal void SetCurrentChannel(ChatChannels channel)
	{
		currentChannel = channel;
		TimedNotice[] messages = GetChannelMessages(channel);
		ChatStore.DisplayMessages(messages);
		ChatStore.UpdateEnabledToggles(HasPlatoonChannel(), FriendChannels.GetSlotOccupancy());
	}

	/// <summary>
	/// With no current channel, the text is not stored anywhere; only a warning is logged.
	/// </summary>
	internal void AddSystemMessage(string text)
	{
		LocalizedString systemMessage = new LocalizedString(text);
		if (currentChannel != null)
		{
			currentChannel.adzy(systemMessage);
		}
		else
		{
			Utility.Console.LogWarning(StringResolver.ResolveString(1518580993));
		}
	}

	internal void RemoveChannelByName(string channelName)
	{
		// FirstOrDefault yields null when no channel has that name, and the null is passed on to
		// RemoveChannel.
		ChatChannels channel = ChannelCollection.FirstOrDefault((ChatChannels t) => t.adzr() == channelName);
		RemoveChannel(channel);
	}

	/// <summary>
	/// Whether the channel was current is captured before unregistering. If it was, the default
	/// toggle is selected; otherwise the current channel is re-resolved and the toggles refreshed.
	/// </summary>
	internal void RemoveChannel(ChatChannels channel)
	{
		bool wasCurrentChannel = currentChannel == channel;
		ChannelCollection.UnregisterChannel(channel, true);
		if (wasCurrentChannel)
		{
			ChatStore.SelectDefaultChatToggle();
		}
		else
		{
			currentChannel = ChannelCollection.ResolveCurrentChannel(currentChannel);
			ChatStore.UpdateEnabledToggles(HasPlatoonChannel(), FriendChannels.GetSlotOccupancy());
		}
	}

	internal ChatChannels CreateChannel(ChatChannels.ChannelType channelType, string channelName, int personalSlot)
	{
		ChatChannels channel = ChannelCollection.AddChatRoomChannel(channelType, channelName, personalSlot);
		channel.adzv(this);
		ChatStore.UpdateEnabledToggles(HasPlatoonChannel(), FriendChannels.GetSlotOccupancy());
		return channel;
	}

	/// <summary>
	/// A null argument means the current channel. If that is also null and channels exist, the
	/// first channel is used. Messages from ignored senders are removed, and remaining non-session
	/// text is re-decorated. Returns null only when no channel is found.
	/// </summary>
	internal TimedNotice[] GetChannelMessages(ChatChannels channel)
	{
		if (channel == null)
		{
			channel = currentChannel;
		}

		if (currentChannel == null && ChannelCollection.CountChannels() > 0 && channel == null)
		{
			channel = ChannelCollection.GetFirstChannel();
		}

		if (channel != null)
		{
			List<TimedNotice> list = channel.adzt();
			list.RemoveAll(IsBlockedMessage);
			foreach (TimedNotice message in list)
			{
				if (!(message is PlayerSessionInfo))
				{
					message.UpdateText(TextFilter.Decorate(message.GetText()));
				}
			}
			return list.ToArray();
		}

		return null;
	}

	/// <summary>
	/// Nothing happens while disconnected. In a custom platoon a channel is created only when at
	/// least two are invited: one invite creates nothing, two creates a channel named by the
	/// platoon id. A changed id removes the old channel first. An unchanged id with an existing
	/// channel leaves it as is.
	/// </summary>
	internal void UpdatePlatoonState(ItemGroup2 platoon)
	{
		ChatChannels platoonChannel = ChannelCollection.FirstOrDefault((ChatChannels t) => t.GetChannelType() == ChatChannels.ChannelType.Platoon);
		bool isInPlatoon = platoon.IsCustom();
		if (!connection.IsConnected())
		{
			return;
		}
		if (isInPlatoon)
		{
			bool shouldCreateChannel = false;
			if (platoonChannel == null)
			{
				shouldCreateChannel = platoon.CountInvited() >= 2;
			}
			else if (platoon.GetId() != currentPlatoonName)
			{
				RemoveChannel(platoonChannel);
				shouldCreateChannel = platoon.CountInvited() >= 2;
			}
			if (shouldCreateChannel)
			{
				currentPlatoonName = platoon.GetId();
				CreateChannel(ChatChannels.ChannelType.Platoon, platoon.GetId(), -1);
			}
		}
		else
		{
			// Leaving the platoon forgets its id and removes any platoon channel.
			currentPlatoonName = null;
			if (platoonChannel != null)
			{
				RemoveChannel(platoonChannel);
			}
		}
	}

	internal void SwitchToPlatoon()
	{
		SwitchToChannelType(ChatChannels.ChannelType.Platoon);
	}

	internal bool HasPlatoonChannel()
	{
		return ChannelCollection.Any((ChatChannels t) => t.GetChannelType() == ChatChannels.ChannelType.Platoon);
	}

	/// <summary>
	/// Returns Mothership when there is no current channel or its type is unlisted. A Simulation
	/// channel reports Simulation only inside a simulation session, otherwise SinglePlayer.
	/// </summary>
	internal ChatTargetKind GetChannelMode()
	{
		if (currentChannel != null)
		{
			switch (currentChannel.GetChannelType())
			{
			case ChatChannels.ChannelType.Mothership:
				return ChatTargetKind.Mothership;
			case ChatChannels.ChannelType.Simulation:
				return IsSimulationSession() ? ChatTargetKind.Simulation : ChatTargetKind.SinglePlayer;
			case ChatChannels.ChannelType.SinglePlayer:
				return ChatTargetKind.SinglePlayer;
			case ChatChannels.ChannelType.Platoon:
				return ChatTargetKind.Platoon;
			case ChatChannels.ChannelType.Friend:
				return ChatTargetKind.Friend;
			default:
				return ChatTargetKind.Mothership;
			}
		}
		return ChatTargetKind.Mothership;
	}

	internal int ChannelCount()
	{
		return ChannelCollection.Count();
	}

	internal int CountChannelsOfType(ChatChannels.ChannelType channelType)
	{
		return ChannelCollection.Count((ChatChannels t) => t.GetChannelType() == channelType);
	}

	internal bool HasChannelOfType(ChatChannels.ChannelType channelType)
	{
		return ChannelCollection.Any((ChatChannels t) => t.GetChannelType() == channelType);
	}

	internal bool IsConnected()
	{
		return connection != null && connection.IsConnected();
	}

	/// <summary>
	/// Unlike IsConnected, this requires the connection to be subscribed.
	/// </summary>
	internal bool IsReadyToChat()
	{
		return connection != null && connection.IsSubscribed();
	}

	internal void SetVisible(bool visible)
	{
		isVisible = visible;
		// The panel is shown only if it is requested visible and the world flag is also set.
		ChatStore.SetChatVisible(isVisible && WorldChannelHandler.GetFlag());
	}

	/// <summary>
	/// Numbers outside 0 to 2 are ignored.
	/// </summary>
	internal void SetFriendChannel(int friendChannelNumber)
	{
		switch (friendChannelNumber)
		{
		case 0:
			ChatStore.SelectChatToggle(ChatType.Friend1);
			break;
		case 1:
			ChatStore.SelectChatToggle(ChatType.Friend2);
			break;
		case 2:
			ChatStore.SelectChatToggle(ChatType.Friend3);
			break;
		}
	}

	internal void RefreshIfReady()
	{
		if (ChatStore.HasReceiver() && IsConnected())
		{
			RefreshChatState();
		}
	}

	/// <summary>
	/// Drops every queued send and tells the user through a localized system message in the current
	/// channel.
	/// </summary>
	private void OnPendingSendFailed(object sender, EventArgs e)
	{
		pendingSend = null;
		AddSystemMessage(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518578413)));
		ChatStore.UpdateEnabledToggles(HasPlatoonChannel(), FriendChannels.GetSlotOccupancy());
	}

	private void SendToChannel(string text, string publicText, bool isPrivate)
	{
		// With no current channel, a warning is logged and the first channel is taken;
		// SwitchChannel and the other selection paths are not used.
		if (currentChannel == null)
		{
			Utility.Console.LogWarning(StringResolver.ResolveString(1518578370));
			currentChannel = ChannelCollection.GetFirstChannel();
		}
		// When the send completes, the input box is cleared and session info is posted using the
		// sent item's label and isEnabled.
		currentChannel.SendChannelMessage(new NamedToggle(text, publicText, isPrivate), new WeakAction<NamedToggle>((NamedToggle sent) =>
		{
			ChatStore.ClearInputText();
			SendSessionInfo(sent.label, sent.isEnabled);
		}));
	}

	private void OnConnected(object sender, EventArgs e)
	{
		OnConnected();
	}

	/// <summary>
	/// Moves from the connection-changed subscription to loss detection on message-received, marks
	/// the presenter ready, refreshes if a receiver exists, then fetches status.
	/// </summary>
	private void OnConnected()
	{
		connection.OnMessageReceived().Add(new EventHandler(OnConnectionLost));
		connection.OnConnectionChanged().Remove(new EventHandler(OnConnected));
		SetReady(true);
		if (ChatStore.HasReceiver() && IsConnected())
		{
			RefreshChatState();
		}
		RequestStatus();
	}

	/// <summary>
	/// The status fields change only when the answer arrives. A disabled slot stores None; an
	/// enabled slot casts its start value to AbilityKind. Errors open the service error window.
	/// </summary>
	private void RequestStatus()
	{
		IServiceRequest request = ServiceRequestFactory.Create<CubeStatusRequest>();
		(request as CubeStatusRequest).SetAnswer(new ServiceAnswer<TimedSlot>((TimedSlot slot) =>
		{
			AbilityKind kind = AbilityKind.None;
			if (slot.IsEnabled())
			{
				kind = (AbilityKind)(int)slot.GetStart();
			}
			statusKind = kind;
			statusEnd = slot.GetEnd();
		}, new Action<ServiceBehaviour>(ErrorWindow.ShowServiceErrorWindow)));
		request.Execute();
	}

	/// <summary>
	/// The values dictionary is ignored; only the name is allowed through the text filter.
	/// </summary>
	private void OnValuesChanged(Dictionary<string, string> values, string name)
	{
		TextFilter.AllowName(name);
	}

	private void OnNameChanged(string name)
	{
		TextFilter.AllowName(name);
	}

	/// <summary>
	/// The session info waits for the toggle-state answer and is stored only if a channel is
	/// current at that moment. Because of the fallback in RequestToggleState, it is also built when
	/// that request fails.
	/// </summary>
	private void SendSessionInfo(string message, bool isPrivate)
	{
		RequestToggleState((ToggleState flags) =>
		{
			int level = (int)PlayerLevel.GetPlayerLevel();
			RequestStatus();
			PlayerSessionInfo sessionInfo = new PlayerSessionInfo(TimedNotice.GetCurrentUsername(), level, false, flags.IsVisible, flags.IsEnabled, flags.IsLocked, message, isPrivate, statusKind, (int)statusEnd, false);
			if (currentChannel != null)
			{
				currentChannel.adzx(sessionInfo);
			}
		});
	}

	private void SwitchToChannelType(ChatChannels.ChannelType channelType)
	{
		SetCurrentChannel(ChannelCollection.First((ChatChannels t) => t.GetChannelType() == channelType));
	}

	private void OpenFriendChannel(int slot)
	{
		string slotKey = FriendChannels.GetSlotKeyAt(slot);
		ChatChannels channel = ChannelCollection.FirstOrDefault((ChatChannels t) => t.adzr() == slotKey);
		if (channel != null)
		{
			SetCurrentChannel(channel);
		}
	}

	private bool IsFriendSlotFilled(int slot)
	{
		return FriendChannels.IsSlotFilled(slot);
	}

	/// <summary>
	/// Returns true when the command was handled. Naming yourself, compared case-insensitively,
	/// only posts a notice. A missing target or text returns false.
	/// </summary>
	private bool TryWhisper(string arguments)
	{
		string target, text;
		TelemetrySender.SplitCommand(arguments, out target, out text);
		if (!string.IsNullOrEmpty(target) && target.ToLower() == Authentication.User.Instance().Username.ToLower())
		{
			AddSystemMessage(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518578308)));
			return true;
		}
		if (string.IsNullOrEmpty(target) || string.IsNullOrEmpty(text))
		{
			return false;
		}
		SendWhisper(target, text);
		return true;
	}

	private void SendWhisper(string target, string text)
	{
		WhisperMessage whisper = new WhisperMessage(target, text);
		WhisperService.SendWhisperMessage(whisper);
	}

	private void AddMessage(TimedNotice message)
	{
		ChatStore.DisplayMessage(message);
	}

	/// <summary>
	/// On failure onAnswer still runs, with all three flags false, before the error is logged, so
	/// callers get an answer on failure too.
	/// </summary>
	private void RequestToggleState(Action<ToggleState> onAnswer)
	{
		RequestFactory.Create<WorldDataRequest>().SetAnswer(new ServiceAnswer<ToggleState>(onAnswer, new Action<ServiceBehaviour>((ServiceBehaviour behaviour) =>
		{
			onAnswer(new ToggleState(false, false, false));
			OnRequestError(behaviour);
		}))).Execute();
	}

	private void OnRequestError(ServiceBehaviour behaviour)
	{
		RemoteLogger.LogErrorCached(behaviour.errorTitle, behaviour.errorBody, null, null);
		Utility.Console.LogError(behaviour.errorTitle + StringResolver.ResolveString(1518571773) + behaviour.errorBody);
	}

	/// <summary>
	/// Only player chat messages can be blocked; every other message kind passes.
	/// </summary>
	private bool IsBlockedMessage(TimedNotice message)
	{
		PlayerChatMessage chatMessage = message as PlayerChatMessage;
		return chatMessage != null && ChannelRegistry.IsIgnored(chatMessage.descriptor.name);
	}
}
