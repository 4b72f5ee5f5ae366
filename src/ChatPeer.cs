/*
 * Manages a TCP Photon connection to a chat server. Each public request packs byte-keyed
 * parameters into an OperationRequest and reports a failed send through the caller's onError. Each
 * SendMessage call tags its message with a new GUID string that keys a pending callback. When the
 * response for operation 2 returns that GUID, the callback routes the return code to accept or
 * reject. OnEvent unpacks incoming events and hands them to weakly held ChatModule subscribers: a
 * channel message goes to the subscriber for its key, and a private message goes to every
 * subscriber.
 */
using System;
using System.Collections.Generic;
using ChatServiceLayer;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;
using Fabric;
using Svelto.DataStructures;

internal sealed class ChatPeer : PhotonBaseClient, ConnectionConfig
{
	public ChatPeer() : base(ConnectionProtocol.Tcp, true)
	{
	}

	/// <summary>
	/// Maps a subscription key to its module. The reference is weak, so subscribing does not keep a
	/// module alive. Entries for collected modules are logged when a message arrives but are not
	/// removed.
	/// </summary>
	private readonly Dictionary<string, Svelto.DataStructures.WeakReference<ChatModule>> subscribers = new Dictionary<string, Svelto.DataStructures.WeakReference<ChatModule>>();
	/// <summary>
	/// Maps the GUID string created in SendMessage to the callback that handles the server's
	/// verdict. OnOperationResponse calls the callback and then removes the entry.
	/// </summary>
	private readonly Dictionary<string, Action<ChatServiceLayer.ChatReturnCode>> pendingSends = new Dictionary<string, Action<ChatServiceLayer.ChatReturnCode>>();

	private readonly List<EngineBase> eventReceivers = new List<EngineBase>();

	public void AddEventReceiver(EngineBase receiver)
	{
		this.eventReceivers.Add(receiver);
	}

	public void RemoveEventReceiver(EngineBase receiver)
	{
		this.eventReceivers.Remove(receiver);
	}

	/// <summary>
	/// Always sends the name filter, the action and the subscription flag. The GUID filter is sent
	/// only when it is non-null, and the subscription id only when it is positive. For example, 0
	/// or -3 leaves key 12 out entirely.
	/// </summary>
	public void SendModerationAction(ModerationAction chatDeclarations, string nameFilter, Action<System.Exception> onError, string guidFilter = null, bool isSubscription = true, int subscriptionId = 0)
	{
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary.Add(8, nameFilter);
		dictionary.Add(10, chatDeclarations);
		dictionary.Add(11, isSubscription);
		Dictionary<byte, object> dictionary2 = dictionary;
		bool flag = guidFilter != null;
		if (flag)
		{
			dictionary2[2] = guidFilter;
		}
		bool flag2 = subscriptionId > 0;
		if (flag2)
		{
			dictionary2[12] = subscriptionId;
		}
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = 7;
		operationRequest.Parameters = dictionary2;
		bool flag3 = !base._SendRequest(operationRequest, false);
		if (flag3)
		{
			onError(new System.Exception(StringResolver.ResolveString(1518578180) + this._loginName));
		}
	}

	public bool IsSubscribed()
	{
		return base.HasObservers();
	}

	/// <summary>
	/// Handlers may only be added before connecting; once the peer is connected this throws.
	/// RefreshEventRegistry runs after the add so the base client picks up the new handler.
	/// </summary>
	public void SetDisconnectHandler(System.EventHandler value)
	{
		bool flag = base.IsPeerConnected();
		if (flag)
		{
			throw new System.Exception(StringResolver.ResolveString(1518578684));
		}
		base.GetStateEvent().Add(value);
		base.RefreshEventRegistry();
	}

	/// <summary>
	/// Removing a key that was never subscribed is a no-op. Only the dictionary entry is dropped,
	/// and no request goes to the server.
	/// </summary>
	public void Unsubscribe(string subscriptionPrefix)
	{
		Utility.Console.Log(StringResolver.ResolveString(1518578633) + subscriptionPrefix);
		bool flag = this.subscribers.ContainsKey(subscriptionPrefix);
		if (flag)
		{
			this.subscribers.Remove(subscriptionPrefix);
		}
	}

	public bool IsConnected()
	{
		return base.IsPeerConnected();
	}

	/// <summary>
	/// The default of -1 is the only value that leaves key 13 out. Unlike the moderation request, a
	/// subscription id of 0 is sent, as 13 = 0.
	/// </summary>
	public void JoinChannel(ChatChannels.ChannelType type, string message, Action<System.Exception> onError, int subscriptionId = -1)
	{
		Utility.Console.Log(StringResolver.ResolveString(1518578578) + message);
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary.Add(1, type);
		dictionary.Add(3, message);
		Dictionary<byte, object> dictionary2 = dictionary;
		bool flag = subscriptionId != -1;
		if (flag)
		{
			dictionary2[13] = subscriptionId;
		}
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = 1;
		operationRequest.Parameters = dictionary2;
		bool flag2 = !base._SendRequest(operationRequest, false);
		if (flag2)
		{
			onError(new System.Exception(StringResolver.ResolveString(1518578180) + this._loginName));
		}
	}

	/// <summary>
	/// Uses the same operation code as JoinChannel but always targets the Mothership channel type.
	/// The message goes under key 4 instead of key 3.
	/// </summary>
	public void Connect(string message, Action<System.Exception> onError)
	{
		Utility.Console.Log(StringResolver.ResolveString(1518578574));
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary.Add(1, ChatChannels.ChannelType.Mothership);
		dictionary.Add(4, message);
		Dictionary<byte, object> dictionary2 = dictionary;
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = 1;
		operationRequest.Parameters = dictionary2;
		bool flag = !base._SendRequest(operationRequest, false);
		if (flag)
		{
			onError(new System.Exception(StringResolver.ResolveString(1518578180) + this._loginName));
		}
	}

	/// <summary>
	/// When the peer is not connected, this only logs a warning, and onError is not called. A leave
	/// request is operation 5 keyed by the channel GUID under key 3.
	/// </summary>
	public void LeaveChannel(string guid, Action<System.Exception> onError)
	{
		bool flag = !base.IsPeerConnected();
		if (flag)
		{
			Utility.Console.LogWarning(StringResolver.ResolveString(1518578540));
		}
		else
		{
			Utility.Console.Log(StringResolver.ResolveString(1518580855) + guid);
			bool flag2 = base.IsPeerConnected();
			if (flag2)
			{
				Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
				dictionary.Add(3, guid);
				Dictionary<byte, object> dictionary2 = dictionary;
				bool flag3 = !base._SendRequest(new OperationRequest
				{
					OperationCode = 5,
					Parameters = dictionary2
				}, false);
				if (flag3)
				{
					onError(new System.Exception(StringResolver.ResolveString(1518578180) + this._loginName));
				}
			}
			else
			{
				Utility.Console.LogWarning(StringResolver.ResolveString(1518578511));
			}
		}
	}

	/// <summary>
	/// Sends a leave (operation 5) for the Mothership channel type rather than closing the peer.
	/// Like LeaveChannel, it only logs when the peer is not connected.
	/// </summary>
	public void Disconnect(Action<System.Exception> onError)
	{
		bool flag = !base.IsPeerConnected();
		if (flag)
		{
			Utility.Console.LogWarning(StringResolver.ResolveString(1518578540));
		}
		else
		{
			Utility.Console.Log(StringResolver.ResolveString(1518577914));
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			dictionary.Add(1, ChatChannels.ChannelType.Mothership);
			Dictionary<byte, object> dictionary2 = dictionary;
			bool flag3 = !base._SendRequest(new OperationRequest
			{
				OperationCode = 5,
				Parameters = dictionary2
			}, false);
			if (flag3)
			{
				onError(new System.Exception(StringResolver.ResolveString(1518578180) + this._loginName));
			}
		}
	}

	/// <summary>
	/// Parameters are read by direct cast, so a missing key or a value of another type throws
	/// before base.OnEvent runs. Event codes other than the two chat codes reach only the base
	/// handler.
	/// </summary>
	public override void OnEvent(EventData eventData)
	{
		ChatEventCode code = (ChatEventCode)eventData.Code;
		if (code != ChatEventCode.ChatMessage)
		{
			if (code == ChatEventCode.PrivateChatMessage)
			{
				string text = (string)eventData.Parameters[5];
				string message = (string)eventData.Parameters[2];
				int sendersRankType = (int)eventData.Parameters[7];
				bool muteState = (bool)eventData.Parameters[6];
				this.DispatchPrivateMessage(text, message, sendersRankType, muteState);
			}
		}
		else
		{
			string senderName = (string)eventData.Parameters[5];
			string message2 = (string)eventData.Parameters[2];
			int sendersRankType2 = (int)eventData.Parameters[7];
			// The ability kind arrives as an int and is converted through an int cast.
			AbilityKind snub = (AbilityKind)((int)eventData.Parameters[20]);
			int snubRankType = (int)eventData.Parameters[21];
			bool soloUpgradeState = (bool)eventData.Parameters[6];
			bool muteState2 = (bool)eventData.Parameters[15];
			bool isWhisper = (bool)eventData.Parameters[16];
			// The channel type under key 1 decides the route: Mothership messages go through
			// DispatchMothershipMessage, all others through the channel key.
			ChatChannels.ChannelType channelType = (ChatChannels.ChannelType)((int)eventData.Parameters[1]);
			if (channelType == ChatChannels.ChannelType.Mothership)
			{
				this.DispatchMothershipMessage(eventData.Parameters.ContainsKey(3) ? (string)eventData.Parameters[3] : ChatChannels.ChannelType.Mothership.ToString(), senderName, message2, sendersRankType2, soloUpgradeState, muteState2, isWhisper, snub, snubRankType);
			}
			else
			{
				// Only non-Mothership events are read for keys 14 and 19 and must carry key 3. A
				// Mothership event need not carry them; its key 3, when present, names its channel.
				bool reassembled = (bool)eventData.Parameters[14];
				bool isImportant = (bool)eventData.Parameters[19];
				string text2 = (string)eventData.Parameters[3];
				this.DispatchChannelMessage(text2, senderName, message2, sendersRankType2, soloUpgradeState, muteState2, isWhisper, snub, snubRankType, isImportant, reassembled);
			}
		}
		foreach (EngineBase receiver in this.eventReceivers.ToArray())
		{
			if ((byte)receiver.EventCode() == eventData.Code)
			{
				receiver.Dispatch(eventData);
			}
		}
		base.OnEvent(eventData);
	}

	/// <summary>
	/// Operation 2 is the response to SendMessage, and parameter 0 echoes the GUID string sent with
	/// it. The callback runs once and its entry is then removed, so a repeated GUID has nothing
	/// left to call. The base handler still sees every response.
	/// </summary>
	public override void OnOperationResponse(OperationResponse operationResponse)
	{
		bool flag = operationResponse.OperationCode == 2;
		if (flag)
		{
			string text = (string)operationResponse.Parameters[0];
			this.pendingSends[text]((ChatServiceLayer.ChatReturnCode)operationResponse.ReturnCode);
			this.pendingSends.Remove(text);
		}
		base.OnOperationResponse(operationResponse);
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException on a key that is already present. To replace a
	/// subscriber, call Unsubscribe first.
	/// </summary>
	public void Subscribe(string subId, ChatModule accepter)
	{
		Utility.Console.Log(StringResolver.ResolveString(1518577883) + subId);
		this.subscribers.Add(subId, new Svelto.DataStructures.WeakReference<ChatModule>(accepter));
	}

	/// <summary>
	/// A new GUID per call goes to the server under key 0 and also keys the pending callback. That
	/// pairing lets OnOperationResponse match the server's answer to this call. The context's name
	/// and enabled flag travel under keys 2 and 14.
	/// </summary>
	public void SendMessage(ChatChannels.ChannelType type, string message, NamedToggle context, WeakAction<NamedToggle> accept, WeakAction<ChatReasonCode> reject, Action<System.Exception> onError)
	{
		Guid guid = Guid.NewGuid();
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary.Add(1, type);
		dictionary.Add(3, message);
		dictionary.Add(2, context.GetName());
		dictionary.Add(14, context.isEnabled);
		dictionary.Add(0, guid.ToString());
		Dictionary<byte, object> dictionary2 = dictionary;
		bool flag = !base._SendRequest(new OperationRequest
		{
			OperationCode = 2,
			Parameters = dictionary2
		}, false);
		if (flag)
		{
			onError(new System.Exception(StringResolver.ResolveString(1518578180) + this._loginName));
		}
		// The closure holds context, accept and reject until the matching response arrives.
		this.pendingSends.Add(guid.ToString(), delegate(ChatServiceLayer.ChatReturnCode a)
		{
			this.HandleSendResult(a, context, accept, reject);
		});
	}

	/// <summary>
	/// The caller supplies the GUID, and no pending callback is stored, so this class does not
	/// report acceptance or rejection of private messages.
	/// </summary>
	public void SendPrivateMessage(string recepientName, string message, string guid, Action<System.Exception> onError)
	{
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary.Add(0, guid);
		dictionary.Add(8, recepientName);
		dictionary.Add(2, message);
		Dictionary<byte, object> dictionary2 = dictionary;
		bool flag = !base._SendRequest(new OperationRequest
		{
			OperationCode = 3,
			Parameters = dictionary2
		}, false);
		if (flag)
		{
			onError(new System.Exception(StringResolver.ResolveString(1518578180) + this._loginName));
		}
	}

	/// <summary>
	/// The overrides below are fixed settings read by the base client. Within this class, only
	/// ServiceName is used, as the suffix of every send-failure exception message.
	/// </summary>
	protected override int _charLoadTimeOut_InMilliseconds => 200;

	protected override string _loginName => StringResolver.ResolveString(1518577838);

	protected override string _connectionFailedErrorMessage => StringResolver.ResolveString(1518577823);

	protected override int _loginTimeoutCount => 2;

	protected override byte _maxResendsBeforeDisconnect => 0;

	protected override int _loginTimeout_InMilliseconds => 10000;

	protected override byte _loginOperationCode => 50;

	protected override int _loginRetryDelay_InMilliseconds => 200;

	protected override int _OperationTimeoutTime_InMilliseconds => 30000;

	protected override float _loginTimeoutTime_InSeconds => 1f;

	protected override string _charLoginRequirementsFailedErrorMessage => StringResolver.ResolveString(1518577792);

	protected override string _loginCharacterFailedErrorMessage => StringResolver.ResolveString(1518577784);

	protected override int _DisconnectTimeout_InMilliseconds => 100;

	protected override void _StartConnection()
	{
		Utility.Console.Log(StringResolver.ResolveString(1518577751));
		base._StartConnection();
	}

	/// <summary>
	/// A message goes only to the subscriber registered under its key. With no entry, the message
	/// is dropped without a log. With an entry whose module was collected, a warning is logged and
	/// the entry stays.
	/// </summary>
	private void DispatchChannelMessage(string guid, string senderName, string message, int sendersRankType, bool soloUpgradeState, bool muteState, bool isWhisper, AbilityKind snub, int eSnubRankType, bool isImportant, bool reassembled)
	{
		PlayerChatMessage value = new PlayerChatMessage(senderName, sendersRankType, isImportant, soloUpgradeState, muteState, isWhisper, message, reassembled, snub, eSnubRankType, false);
		Svelto.DataStructures.WeakReference<ChatModule> weakReference;
		bool flag = this.subscribers.TryGetValue(guid, out weakReference);
		if (flag)
		{
			ChatModule target = weakReference.Target;
			bool flag2 = target != null;
			if (flag2)
			{
				target.InvokeHandler(value, this);
			}
			else
			{
				Utility.Console.LogWarning(string.Format(StringResolver.ResolveString(1518577700), guid));
			}
		}
	}

	/// <summary>
	/// Uses the channel name that the event carries under key 3 as the subscription key, or the
	/// enum name ChatChannels.ChannelType.Mothership.ToString() when it carries none. The important
	/// and reassembled flags are always false here.
	/// </summary>
	private void DispatchMothershipMessage(string channelName, string senderName, string message, int sendersRankType, bool soloUpgradeState, bool muteState, bool isWhisper, AbilityKind snub, int eSnubRankType)
	{
		this.DispatchChannelMessage(channelName, senderName, message, sendersRankType, soloUpgradeState, muteState, isWhisper, snub, eSnubRankType, false, false);
	}

	/// <summary>
	/// Any code other than Success is handed to reject as the same numeric value cast to
	/// ChatReasonCode. Success hands back the original context.
	/// </summary>
	private void HandleSendResult(ChatServiceLayer.ChatReturnCode gpRet, NamedToggle context, WeakAction<NamedToggle> accept, WeakAction<ChatReasonCode> reject)
	{
		bool flag = gpRet != ChatServiceLayer.ChatReturnCode.Success;
		if (flag)
		{
			reject.Invoke((ChatReasonCode)gpRet);
		}
		else
		{
			accept.Invoke(context);
		}
	}

	/// <summary>
	/// One BroadcastMessage is built and delivered to every live subscriber regardless of key.
	/// Collected entries are logged and skipped.
	/// </summary>
	private void DispatchPrivateMessage(string senderFacebookId, string message, int sendersRankType, bool muteState)
	{
		BroadcastMessage value = new BroadcastMessage(senderFacebookId, message);
		foreach (KeyValuePair<string, Svelto.DataStructures.WeakReference<ChatModule>> keyValuePair in this.subscribers)
		{
			ChatModule target = keyValuePair.Value.Target;
			bool flag = target != null;
			if (flag)
			{
				target.InvokeHandler(value, this);
			}
			else
			{
				Utility.Console.LogWarning(string.Format(StringResolver.ResolveString(1518577700), keyValuePair.Key));
			}
		}
	}

	/// <summary>
	/// Exposes the base client's state and disconnect event sets so code outside this class can
	/// attach handlers.
	/// </summary>
	public SmartWeakEvent.FastSmartWeakEvent<System.EventHandler> OnConnectionChanged()
	{
		return base.GetStateEvent();
	}

	public SmartWeakEvent.FastSmartWeakEvent<System.EventHandler> OnMessageReceived()
	{
		return base.GetDisconnectEvent();
	}
}
