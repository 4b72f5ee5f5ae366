/*
 * Holds the client-side platoon (party) logic and several small service, data and physics types
 * around it. PlatoonController drives a friends session through service requests. Each result
 * passes through UpdatePlatoon or the layout's invite list, and each failure passes through
 * HandleServiceError. PlatoonInvitePresenter turns an incoming invite into a popup on a later
 * tick. It calls the controller to join, decline or leave. The remaining types cover a string data
 * value, a two-byte size record, device and scheduler queries, Photon operation requests, a radius
 * lookup, and a resolver that checks queued cubes for overlaps one at a time on physics ticks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Mothership;
using SocialServiceLayer.Photon;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UnityEngine;
/// <summary>
/// Coordinates platoon membership, invites and leader status between the service layer, the friends
/// session and the platoon UI. Most operations first fetch the current platoon from the service and
/// decide on that fresh copy rather than on any cached state. Response and event callbacks use
/// platoonLayout without a null check, so a layout must be set through SetPlatoonLayout before any
/// answer or session event arrives.
/// </summary>
internal sealed class PlatoonController : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	/// <summary>
	/// Static, so it is shared by every controller instance. It is filled lazily by
	/// GetLocalUsername and never cleared.
	/// </summary>
	private static string cachedUsername;
	private PlatoonBlocker platoonBlocker;
	private PlatoonLayout platoonLayout;
	private FriendsSession session;
	/// <summary>
	/// Set after an invite request is executed and cleared by either of its answers or by
	/// ResetPlatoon. While it is true, InvitePlayer refuses to send another invite.
	/// </summary>
	private bool waitingForInviteResponse;
	private Action<string> memberAdded;
	private Action<string> inviteAdded;
	private EventDispatcherFactoryBase eventDispatcherFactory;
	private IRewardSource serviceRequestFactory;
	private EnemyWaveSystem platoonSettings;
	private CommandBuilder viewBuilder;
	private CurrencyWallet frameworkEvents;
	/// <summary>
	/// Synchronized instance methods lock on the controller itself, so concurrent adds and removes
	/// of listeners do not lose each other's updates.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddMemberAddedListener(Action<string> listener)
	{
		this.memberAdded += listener;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveMemberAddedListener(Action<string> listener)
	{
		this.memberAdded -= listener;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddInviteAddedListener(Action<string> listener)
	{
		this.inviteAdded += listener;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveInviteAddedListener(Action<string> listener)
	{
		this.inviteAdded -= listener;
	}
	/// <summary>
	/// A new Action bound to the same instance method compares equal to the one added in
	/// OnFrameworkInitialized, so these removals detach the original subscriptions.
	/// </summary>
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		if (this.session != null)
		{
			this.session.Shutdown();
			this.session = null;
		}
		this.FrameworkEvents.RemoveEnabledListener(new Action(this.OnRoleEnabled));
		this.FrameworkEvents.RemoveDisabledListener(new Action(this.OnRoleDisabled));
	}
	/// <summary>
	/// The session must exist before RegisterEventListeners runs, because every subscription casts
	/// and uses it. The platoon is loaded once here and again on every later reconnect. A
	/// disconnect wipes the local state through ResetPlatoon. The initial player list ends up
	/// raising memberAdded once for each name.
	/// </summary>
	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		this.session = this.EventDispatcherFactory.Create();
		this.session.AddConnectedListener(new Action(this.LoadCurrentPlatoon));
		this.session.AddDisconnectedListener(new Action(this.ResetPlatoon));
		this.RegisterEventListeners();
		this.LoadCurrentPlatoon();
		this.FrameworkEvents.AddEnabledListener(new Action(this.OnRoleEnabled));
		this.FrameworkEvents.AddDisabledListener(new Action(this.OnRoleDisabled));
		this.FetchPlayerList(new Action<string[]>(this.OnPlayerListFetched));
	}
	/// <summary>
	/// Injected dependencies have a setter for the container and a private getter for the
	/// controller's own use.
	/// </summary>
	[Inject]
	internal EventDispatcherFactoryBase EventDispatcherFactory
	{
		private get
		{
			return this.eventDispatcherFactory;
		}
		set
		{
			this.eventDispatcherFactory = value;
		}
	}
	[Inject]
	internal IRewardSource ServiceRequestFactory
	{
		private get
		{
			return this.serviceRequestFactory;
		}
		set
		{
			this.serviceRequestFactory = value;
		}
	}
	[Inject]
	internal EnemyWaveSystem PlatoonSettings
	{
		private get
		{
			return this.platoonSettings;
		}
		set
		{
			this.platoonSettings = value;
		}
	}
	[Inject]
	internal CommandBuilder ViewBuilder
	{
		private get
		{
			return this.viewBuilder;
		}
		set
		{
			this.viewBuilder = value;
		}
	}
	[Inject]
	internal CurrencyWallet FrameworkEvents
	{
		private get
		{
			return this.frameworkEvents;
		}
		set
		{
			this.frameworkEvents = value;
		}
	}
	/// <summary>
	/// False before initialization, after destruction, and whenever the session reports that it is
	/// not connected.
	/// </summary>
	public bool IsEventDispatcherReady()
	{
		return this.session != null && this.session.IsConnected();
	}
	/// <summary>
	/// Returns the authenticated user's name. When the name starts with the resolved prefix, the
	/// text after the prefix is returned without being cached, so this branch runs again on every
	/// call. Any other name is stored and returned unchanged from then on.
	/// </summary>
	public static string GetLocalUsername()
	{
		if (PlatoonController.cachedUsername == null)
		{
			string username = Authentication.User.Instance().Username;
			string prefix = StringResolver.ResolveString(1518536658);
			if (username.StartsWith(prefix))
			{
				return username.Substring(prefix.Length);
			}
			PlatoonController.cachedUsername = username;
		}
		return PlatoonController.cachedUsername;
	}
	/// <summary>
	/// Limit used by InviteSender: 5 when PlatoonSettings.tao() is true, otherwise 3. With a limit
	/// of 3, a custom platoon that already holds 3 items gets the "platoon is full" error.
	/// </summary>
	private int GetMaxPlatoonSize()
	{
		int maxSize;
		if (this.PlatoonSettings.tao())
		{
			maxSize = 5;
		}
		else
		{
			maxSize = 3;
		}
		return maxSize;
	}
	public void SetPlatoonLayout(PlatoonLayout layout)
	{
		this.platoonLayout = layout;
	}
	public void ClearPlatoonLayout()
	{
		this.platoonLayout = null;
	}
	public void SetPlatoonBlocker(PlatoonBlocker blocker)
	{
		this.platoonBlocker = blocker;
	}
	/// <summary>
	/// Rejects invalid names and a second outstanding invite locally, then fetches the current
	/// platoon and passes it to InviteSender for the remaining checks and the request itself.
	/// </summary>
	public void InvitePlayer(string playerName)
	{
		PlatoonController.InviteSender sender = new PlatoonController.InviteSender();
		sender.targetName = playerName;
		sender.platoonController = this;
		// The name is cleaned in place through ref on the sender's field, so SendInvite later
		// compares and sends the cleaned form.
		if (!NameSanitizer.TryCleanName(ref sender.targetName))
		{
			this.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_INVALID_USERNAME.ToString()));
			return;
		}
		if (this.waitingForInviteResponse)
		{
			this.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_WAITING_FOR_INVITE_RESPONSE.ToString()));
			return;
		}
		this.WithCurrentPlatoon(new Action<ItemGroup2>(sender.SendInvite));
	}
	/// <summary>
	/// Fetches the current platoon first and then sends the accept request for the given name. On
	/// success it raises inviteAdded with the joined group's name, refreshes the platoon views, and
	/// replaces the invite list with the returned tags.
	/// </summary>
	public void JoinPlatoon(string platoonName)
	{
		string name = platoonName;
		this.WithCurrentPlatoon(new Action<ItemGroup2>(delegate(ItemGroup2 current)
		{
			((IServiceRequestFactory)this.ServiceRequestFactory).Create<IAcceptPlatoonInviteRequest, string>(name).SetAnswer(new ServiceAnswer<TaggedAsset>(new Action<TaggedAsset>(delegate(TaggedAsset result)
			{
				ItemGroup2 joined = result.group;
				if (this.inviteAdded != null)
				{
					this.inviteAdded(joined.GetName());
				}
				this.UpdatePlatoon(joined);
				this.platoonLayout.SetInvites(result.tags);
			}), new Action<ServiceBehaviour>(this.HandleServiceError))).Execute();
		}));
	}
	/// <summary>
	/// On success only the invite list is cleared, by passing null. The platoon view changes only
	/// when a later session event or refresh arrives.
	/// </summary>
	public void LeavePlatoon()
	{
		((IServiceRequestFactory)this.ServiceRequestFactory).Create<ILeavePlatoonRequest>().SetAnswer(new ServiceAnswer(new Action(this.OnPlatoonLeft), new Action<ServiceBehaviour>(this.HandleServiceError))).Execute();
	}
	/// <summary>
	/// The answer carries a label and the remaining choices. OnInviteRemoved raises inviteAdded
	/// with the label and shows the choices as the new invite list.
	/// </summary>
	public void RemoveInvite(string inviter)
	{
		((IServiceRequestFactory)this.ServiceRequestFactory).Create<ui, string>(inviter).SetAnswer(new ServiceAnswer<ChoiceDefinition>(new Action<ChoiceDefinition>(this.OnInviteRemoved), new Action<ServiceBehaviour>(this.HandleServiceError))).Execute();
	}
	public void RefreshPlatoon()
	{
		((IServiceRequestFactory)this.ServiceRequestFactory).Create<IRefreshPlatoonRequest>().SetAnswer(new ServiceAnswer<ItemGroup2>(new Action<ItemGroup2>(this.OnPlatoonRefreshed), new Action<ServiceBehaviour>(this.HandleServiceError))).Execute();
	}
	/// <summary>
	/// Routes the fetched names through MessageForwarder, so that NotifyMembersAdded raises
	/// memberAdded for each name before the caller's callback gets the array.
	/// </summary>
	public void FetchInvites(Action<string[]> callback)
	{
		PlatoonController.MessageForwarder forwarder = new PlatoonController.MessageForwarder();
		forwarder.callback = callback;
		forwarder.platoonController = this;
		((IServiceRequestFactory)this.ServiceRequestFactory).Create<py>().SetAnswer(new ServiceAnswer<string[]>(new Action<string[]>(forwarder.ForwardMembers), new Action<ServiceBehaviour>(this.HandleServiceError))).Execute();
	}
	/// <summary>
	/// An empty array raises no events but is still passed to the callback. When no memberAdded
	/// listener exists, a warning is logged instead, and the callback still runs if it is non-null.
	/// </summary>
	private void NotifyMembersAdded(string[] members, Action<string[]> callback)
	{
		if (this.memberAdded != null)
		{
			foreach (string member in members)
			{
				this.memberAdded(member);
			}
		}
		else
		{
			Utility.Console.LogWarning(StringResolver.ResolveString(1518547778));
		}
		if (callback != null)
		{
			callback(members);
		}
	}
	/// <summary>
	/// Calls Complete on the request before attaching the answer, as LoadCurrentPlatoon does.
	/// FetchInvites and WithCurrentPlatoon execute requests without that call.
	/// </summary>
	public void FetchPlayerList(Action<string[]> callback)
	{
		py request = ((IServiceRequestFactory)this.ServiceRequestFactory).Create<py>();
		request.Complete();
		request.SetAnswer(new ServiceAnswer<string[]>(callback, new Action<ServiceBehaviour>(this.HandleServiceError))).Execute();
	}
	/// <summary>
	/// The validator runs inside the platoon answer callback, so its checks act on the freshly
	/// fetched platoon. Any exception it throws is raised from that callback, not from this method.
	/// </summary>
	public void TransferLeadership(string newLeader)
	{
		PlatoonController.InviteTransferValidator validator = new PlatoonController.InviteTransferValidator();
		validator.targetName = newLeader;
		validator.platoonController = this;
		this.WithCurrentPlatoon(new Action<ItemGroup2>(validator.ValidateAndTransfer));
	}
	public void ShowPlatoonPanel()
	{
		this.platoonLayout.ShowPlatoonPanel();
	}
	public void OnPanelClosed()
	{
	}
	/// <summary>
	/// Closing only hides the blocker, and does nothing when no blocker was set.
	/// </summary>
	public void ClosePlatoonPanel()
	{
		this.HidePlatoonBlocker();
	}
	/// <summary>
	/// Runs at initialization and on every session connect. The answer refreshes both the layout
	/// and the platoon state command.
	/// </summary>
	private void LoadCurrentPlatoon()
	{
		PlatoonRequest request = ((IServiceRequestFactory)this.ServiceRequestFactory).Create<PlatoonRequest>();
		request.Complete();
		request.SetAnswer(new ServiceAnswer<ItemGroup2>(new Action<ItemGroup2>(this.UpdatePlatoon), new Action<ServiceBehaviour>(this.HandleServiceError))).Execute();
	}
	/// <summary>
	/// Runs on disconnect. It shows an empty platoon and an empty invite list, and clears the
	/// invite-in-flight flag so a new invite can be sent. It then re-fetches invites, which raises
	/// memberAdded through the forwarder and then inviteAdded for each name in the lambda. Finally
	/// it sends a reset request with no answer attached.
	/// </summary>
	private void ResetPlatoon()
	{
		this.UpdatePlatoon(new ItemGroup2());
		this.platoonLayout.SetInvites(new string[0]);
		this.waitingForInviteResponse = false;
		this.FetchInvites(new Action<string[]>(delegate(string[] invites)
		{
			if (this.inviteAdded != null)
			{
				for (int i = 0; i < invites.Length; i++)
				{
					this.inviteAdded(invites[i]);
				}
			}
		}));
		((IServiceRequestFactory)this.ServiceRequestFactory).Create<IResetMachineStateRequest>().Execute();
	}
	private void OnPlatoonRefreshed(ItemGroup2 platoon)
	{
		this.UpdatePlatoon(platoon);
	}
	private void OnLeaderChanged(ItemGroup2 platoon)
	{
		this.UpdatePlatoon(platoon);
	}
	/// <summary>
	/// On failure the error goes to HandleServiceError and the callback never runs, so every
	/// operation built on this silently stops after showing the error.
	/// </summary>
	private void WithCurrentPlatoon(Action<ItemGroup2> callback)
	{
		((IServiceRequestFactory)this.ServiceRequestFactory).Create<PlatoonRequest>().SetAnswer(new ServiceAnswer<ItemGroup2>(callback, new Action<ServiceBehaviour>(this.HandleServiceError))).Execute();
	}
	/// <summary>
	/// Registers both Register handlers with a (name, full invite list) payload: the first raises
	/// memberAdded and the second raises inviteAdded, and both replace the shown invite list. Most
	/// Subscribe handlers go through UpdatePlatoon. The ISocialEventListener one updates only the
	/// layout and skips UpdatePlatoonStateCommand.
	/// </summary>
	private void RegisterEventListeners()
	{
		((IResponseListener)this.session).Register<zs, string, string[]>(new Action<string, string[]>(delegate(string member, string[] invites)
		{
			if (this.memberAdded != null)
			{
				this.memberAdded(member);
			}
			this.platoonLayout.SetInvites(invites);
		}));
		((IMessageListener)this.session).Subscribe<IKickedFromPlatoonEvent, ItemGroup2>(new Action<ItemGroup2>(delegate(ItemGroup2 platoon)
		{
			this.UpdatePlatoon(platoon);
		}));
		((IMessageListener)this.session).Subscribe<IPlatoonListener, ItemGroup2>(new Action<ItemGroup2>(delegate(ItemGroup2 platoon)
		{
			this.UpdatePlatoon(platoon);
		}));
		((IMessageListener)this.session).Subscribe<ISocialEventListener, ItemGroup2>(new Action<ItemGroup2>(delegate(ItemGroup2 platoon)
		{
			this.platoonLayout.UpdatePlatoon(PlatoonController.GetLocalUsername(), platoon);
		}));
		((IMessageListener)this.session).Subscribe<IPlatoonMemberJoinedHandler, ItemGroup2>(new Action<ItemGroup2>(this.OnPlatoonChanged));
		((IMessageListener)this.session).Subscribe<fc, ItemGroup2>(new Action<ItemGroup2>(delegate(ItemGroup2 platoon)
		{
			this.UpdatePlatoon(platoon);
		}));
		((IMessageListener)this.session).Subscribe<IPlatoonMemberStatusHandler, ItemGroup2>(new Action<ItemGroup2>(this.OnPlatoonUpdated));
		((IResponseListener)this.session).Register<IPlatoonInviteReceivedHandler, string, string[]>(new Action<string, string[]>(delegate(string invite, string[] invites)
		{
			if (this.inviteAdded != null)
			{
				this.inviteAdded(invite);
			}
			this.platoonLayout.SetInvites(invites);
		}));
	}
	/// <summary>
	/// Single sink for platoon changes. The layout gets the local username so it can mark the
	/// player, and a freshly built UpdatePlatoonStateCommand receives the same platoon object.
	/// </summary>
	private void UpdatePlatoon(ItemGroup2 platoon)
	{
		this.platoonLayout.UpdatePlatoon(PlatoonController.GetLocalUsername(), platoon);
		this.ViewBuilder.Build<UpdatePlatoonStateCommand>().Inject(platoon).Execute();
	}
	private void OnPlatoonChanged(ItemGroup2 platoon)
	{
		this.UpdatePlatoon(platoon);
	}
	private void OnPlatoonUpdated(ItemGroup2 platoon)
	{
		this.UpdatePlatoon(platoon);
	}
	/// <summary>
	/// Only the unexpected-error code opens the full service error window, with a do-nothing
	/// alternative action. Every other code shows a small error whose string-table key is the enum
	/// name; for example, STR_SOCIAL_REASON_PLATOON_IS_FULL looks up the key of that exact text.
	/// </summary>
	private void HandleServiceError(ServiceBehaviour behaviour)
	{
		SocialErrorCode errorCode = (SocialErrorCode)behaviour.errorCode;
		if (errorCode == SocialErrorCode.STR_SOCIAL_REASON_UNEXPECTED_ERROR)
		{
			behaviour.SetAlternativeBehaviour(new Action(PlatoonController.DoNothing), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518578157)));
			ErrorWindow.ShowServiceErrorWindow(behaviour);
		}
		else
		{
			this.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(errorCode.ToString()));
		}
	}
	private void OnRoleEnabled()
	{
		this.UpdateRole(true);
	}
	private void OnRoleDisabled()
	{
		this.UpdateRole(false);
	}
	/// <summary>
	/// An enabled role maps to true and a disabled role to false. The handler sends the status
	/// request only when the fetched platoon is custom, and does nothing otherwise.
	/// </summary>
	private void UpdateRole(bool isLeader)
	{
		PlatoonController.RoleUpdateRequestHandler handler = new PlatoonController.RoleUpdateRequestHandler();
		handler.isLeader = isLeader;
		handler.platoonController = this;
		this.WithCurrentPlatoon(new Action<ItemGroup2>(handler.SendRoleUpdate));
	}
	private void OnRoleUpdated(ItemGroup2 platoon)
	{
		this.UpdatePlatoon(platoon);
	}
	private void OnInviteRemoved(ChoiceDefinition remaining)
	{
		if (this.inviteAdded != null)
		{
			this.inviteAdded(remaining.label);
		}
		this.platoonLayout.SetInvites(remaining.choices);
	}
	private void OnPlatoonLeft()
	{
		this.platoonLayout.SetInvites(null);
	}
	/// <summary>
	/// Safe to call before SetPlatoonBlocker, because a null blocker is skipped.
	/// </summary>
	private void HidePlatoonBlocker()
	{
		if (this.platoonBlocker != null)
		{
			this.platoonBlocker.SetActive(false);
		}
	}
	private void OnPlayerListFetched(string[] players)
	{
		this.NotifyMembersAdded(players, null);
	}
	private static void DoNothing()
	{
	}
	/// <summary>
	/// Carries the requested role and the controller into the platoon callback. The value 2 when
	/// isLeader is true and 1 otherwise is cast to auj.auk and sent with the local username. The
	/// answer refreshes the platoon through OnRoleUpdated.
	/// </summary>
	private sealed class RoleUpdateRequestHandler
	{
		internal bool isLeader;
		internal PlatoonController platoonController;
		internal void SendRoleUpdate(ItemGroup2 platoon)
		{
			if (platoon.IsCustom())
			{
				string name = PlatoonController.GetLocalUsername();
				int behaviorType;
				if (this.isLeader)
				{
					behaviorType = 2;
				}
				else
				{
					behaviorType = 1;
				}
				us parameter = new us(name, (auj.auk)behaviorType);
				((IServiceRequestFactory)this.platoonController.ServiceRequestFactory).Create<ISetPlatoonMemberStatusRequest, us>(parameter).SetAnswer(new ServiceAnswer<ItemGroup2>(new Action<ItemGroup2>(this.platoonController.OnRoleUpdated), new Action<ServiceBehaviour>(this.platoonController.HandleServiceError))).Execute();
			}
		}
	}
	/// <summary>
	/// Checks the fetched platoon in order: it must be custom, its name must equal the local
	/// username, and it must contain the target. The first failing check throws with its resolved
	/// message. When all pass, it sends an IKickFromPlatoonRequest for the target, and the answer
	/// goes to OnLeaderChanged.
	/// </summary>
	private sealed class InviteTransferValidator
	{
		internal string targetName;
		internal PlatoonController platoonController;
		internal void ValidateAndTransfer(ItemGroup2 platoon)
		{
			if (!platoon.IsCustom())
			{
				throw new Exception(StringResolver.ResolveString(1518547875));
			}
			if (platoon.GetName() != PlatoonController.GetLocalUsername())
			{
				throw new Exception(StringResolver.ResolveString(1518547842));
			}
			if (!platoon.ContainsItem(this.targetName))
			{
				throw new Exception(StringResolver.ResolveString(1518547811));
			}
			((IServiceRequestFactory)this.platoonController.ServiceRequestFactory).Create<IKickFromPlatoonRequest, string>(this.targetName).SetAnswer(new ServiceAnswer<ItemGroup2>(new Action<ItemGroup2>(this.platoonController.OnLeaderChanged), new Action<ServiceBehaviour>(this.platoonController.HandleServiceError))).Execute();
		}
	}
	/// <summary>
	/// Binds the caller's callback to the controller, so a plain string array answer can reach
	/// NotifyMembersAdded together with that callback.
	/// </summary>
	private sealed class MessageForwarder
	{
		internal Action<string[]> callback;
		internal PlatoonController platoonController;
		internal void ForwardMembers(string[] members)
		{
			this.platoonController.NotifyMembersAdded(members, this.callback);
		}
	}
	/// <summary>
	/// Inviting yourself is always rejected. The full-platoon and already-member checks apply only
	/// to custom platoons; any other platoon skips straight to the request. Example: with a limit
	/// of 5 and 5 items, 5 &gt;= 5 shows the "platoon is full" error.
	/// </summary>
	private sealed class InviteSender
	{
		internal string targetName;
		internal PlatoonController platoonController;
		internal void SendInvite(ItemGroup2 platoon)
		{
			if (this.targetName == PlatoonController.GetLocalUsername())
			{
				this.platoonController.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_USER_IS_SELF.ToString()));
				return;
			}
			if (platoon.IsCustom())
			{
				if (platoon.GetItems().Length >= this.platoonController.GetMaxPlatoonSize())
				{
					this.platoonController.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_PLATOON_IS_FULL.ToString()));
					return;
				}
				if (platoon.ContainsItem(this.targetName))
				{
					this.platoonController.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_ALREADY_INVITED.ToString()));
					return;
				}
			}
			// The request object holds the local username, the cleaned target name and the same
			// tao() flag that picks the size limit.
			cci inviteRequestObject = new cci(PlatoonController.GetLocalUsername(), this.targetName, this.platoonController.PlatoonSettings.tao());
			((IServiceRequestFactory)this.platoonController.ServiceRequestFactory).Create<IGroupInviteRequest, cci>(inviteRequestObject).SetAnswer(new ServiceAnswer<ItemGroup2>(delegate(ItemGroup2 g)
			{
				this.platoonController.waitingForInviteResponse = false;
				this.platoonController.UpdatePlatoon(g);
			}, delegate(ServiceBehaviour r)
			{
				this.platoonController.waitingForInviteResponse = false;
				this.platoonController.HandleServiceError(r);
			})).Execute();
			// The flag is raised after Execute. Both the success and error answers lower it again,
			// so one failed invite does not block later ones.
			this.platoonController.waitingForInviteResponse = true;
		}
	}
}
/// <summary>
/// Holds a reference to the platoon panel's root object.
/// </summary>
internal sealed class PlatoonPanelRefs
{
	public GameObject PanelRoot;
}
/// <summary>
/// String-typed data value that reports its kind as DataType.sta. The boxed accessors cast straight
/// to and from string.
/// </summary>
internal sealed class StringValueData : CopyableBase
{
	private string value;
	public string GetTextValue()
	{
		return this.value;
	}
	public void SetTextValue(string a)
	{
		this.value = a;
	}
	public override object GetBoxedValue()
	{
		return this.GetTextValue();
	}
	public override void SetBoxedValue(object a)
	{
		this.SetTextValue((string)a);
	}
	public override DataType GetKind()
	{
		return DataType.sta;
	}
	/// <summary>
	/// The declared type is copied before the switch, so it has already changed when an unsupported
	/// kind throws ArgumentOutOfRangeException. For an stz source, the enum value is cast to
	/// string, and that cast throws if the value is not a string.
	/// </summary>
	public override CopyableBase CopyFrom(CopyableBase a)
	{
		this.SetDeclaredType(a.GetDeclaredType());
		switch (a.GetKind())
		{
		case DataType.sta:
		{
			StringValueData stringValueData = (StringValueData)((object)a);
			this.SetTextValue(stringValueData.GetTextValue());
			break;
		}
		case DataType.stz:
		{
			EnumDataItem enumDataItem = (EnumDataItem)((object)a);
			this.SetTextValue((string)enumDataItem.GetEnumValue());
			break;
		}
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
	/// <summary>
	/// Builds a new instance that carries the same string and declared type.
	/// </summary>
	public override CopyableBase Clone()
	{
		StringValueData stringValueData = new StringValueData();
		stringValueData.SetTextValue(this.value);
		stringValueData.SetDeclaredType(this.GetDeclaredType());
		return stringValueData;
	}
}
/// <summary>
/// Handles the KickedFromPlatoon event code and ignores the event data. It replaces the shared
/// InviteRegistry.ActivePlatoon with an empty group and passes the callback a clone, not the stored
/// instance.
/// </summary>
internal sealed class KickedFromPlatoonEvent : CallbackBase<ItemGroup2>, IEventHandler<ItemGroup2>, IEventReceiver, IKickedFromPlatoonEvent
{
	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.KickedFromPlatoon;
	}
	protected override void HandleEvent(EventData a)
	{
		InviteRegistry.ActivePlatoon = new ItemGroup2();
		this.Invoke((ItemGroup2)InviteRegistry.ActivePlatoon.Clone());
	}
	internal void RegisterHandler(Action<ItemGroup2> a)
	{
		this.SetCallback(a);
	}
}
/// <summary>
/// Two-byte wire record: the max size first, then the member count. Deserialize must read the bytes
/// in the same order. For example, a max of 5 with 3 members serializes to the bytes 5, 3.
/// </summary>
internal sealed class PlatoonSizeInfo : SerializableBase
{
	private int memberCount;
	private int maxSize;
	public int GetMemberCount()
	{
		return this.memberCount;
	}
	private void SetMemberCount(int a)
	{
		this.memberCount = a;
	}
	public int GetMaxSize()
	{
		return this.maxSize;
	}
	private void SetMaxSize(int a)
	{
		this.maxSize = a;
	}
	public PlatoonSizeInfo(int maxSize, int memberCount)
	{
		this.SetMemberCount(memberCount);
		this.SetMaxSize(maxSize);
	}
	public PlatoonSizeInfo(byte[] a) : base(a)
	{
	}
	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// Convert.ToByte throws OverflowException for any value outside 0 to 255, so
				// counts must stay in that range to serialize.
				binaryWriter.Write(Convert.ToByte(this.GetMaxSize()));
				binaryWriter.Write(Convert.ToByte(this.GetMemberCount()));
				result = memoryStream.ToArray();
			}
		}
		return result;
	}
	/// <summary>
	/// Input shorter than two bytes makes BinaryReader throw EndOfStreamException. Bytes past the
	/// second are ignored.
	/// </summary>
	public override void Deserialize(byte[] a)
	{
		using (MemoryStream memoryStream = new MemoryStream(a))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				this.SetMaxSize(Convert.ToInt32(binaryReader.ReadByte()));
				this.SetMemberCount(Convert.ToInt32(binaryReader.ReadByte()));
			}
		}
	}
}
/// <summary>
/// Answers the FrameworkScheduler queries from Unity's Screen and SystemInfo and from Environment.
/// Both GetDeviceTags and the other string-array getter return the same keys array.
/// </summary>
internal sealed class PlatoonRequestSettings : ly, FrameworkScheduler
{
	public static readonly string PlatoonKey01 = StringResolver.ResolveString(1518543171);
	public static readonly string PlatoonKey02 = StringResolver.ResolveString(1518543143);
	public static readonly string PlatoonKey03 = StringResolver.ResolveString(1518543128);
	public static readonly string PlatoonKey04 = StringResolver.ResolveString(1518544626);
	public static readonly string PlatoonKey05 = StringResolver.ResolveString(1518544598);
	public static readonly string PlatoonKey06 = StringResolver.ResolveString(1518544564);
	public static readonly string PlatoonKey07 = StringResolver.ResolveString(1518544555);
	public static readonly string PlatoonKey08 = StringResolver.ResolveString(1518544527);
	public static readonly string PlatoonKey09 = StringResolver.ResolveString(1518544492);
	public static readonly string PlatoonKey10 = StringResolver.ResolveString(1518544451);
	public static readonly string PlatoonKey11 = StringResolver.ResolveString(1518544428);
	public static readonly uint PacketLimit = 80u;
	private IntPtr handle;
	private string[] keys;
	private PlayerRosterService configStore;
	[Inject]
	internal PlayerRosterService ConfigStore
	{
		private get
		{
			return this.configStore;
		}
		set
		{
			this.configStore = value;
		}
	}
	public override IntPtr GetHandle()
	{
		return this.handle;
	}
	public override string[] __n0bbd72b4e2f81fe978d2f126()
	{
		return this.keys;
	}
	private Action databaseClosed;
	private Action paused;
	private Action resumed;
	/// <summary>
	/// A listener added while handle equals IntPtr.Zero is stored and also called at once, so it
	/// still learns of a closed state that already holds.
	/// </summary>
	void FrameworkScheduler.AddDatabaseClosedListener(Action listener)
	{
		this.databaseClosed += listener;
		if (this.handle == IntPtr.Zero)
		{
			listener();
		}
	}
	void FrameworkScheduler.RemoveDatabaseClosedListener(Action listener)
	{
		this.databaseClosed -= listener;
	}
	void FrameworkScheduler.OnPaused(Action listener)
	{
		this.paused += listener;
	}
	void FrameworkScheduler.OnResumed(Action listener)
	{
		this.resumed += listener;
	}
	IntPtr FrameworkScheduler.GetNativeHandle()
	{
		return this.handle;
	}
	uint FrameworkScheduler.GetScreenWidth()
	{
		return (uint)Screen.width;
	}
	uint FrameworkScheduler.GetScreenHeight()
	{
		return (uint)Screen.height;
	}
	uint FrameworkScheduler.GetDpi()
	{
		return 0u;
	}
	uint FrameworkScheduler.GetMemoryMb()
	{
		return (uint)SystemInfo.systemMemorySize;
	}
	uint FrameworkScheduler.GetCoreCount()
	{
		return (uint)Environment.ProcessorCount;
	}
	string[] FrameworkScheduler.GetDeviceTags()
	{
		return this.keys;
	}
	/// <summary>
	/// Calls onLoaded synchronously, before this method returns, with a read-only dictionary built
	/// from the config store's records keyed by name.
	/// </summary>
	void FrameworkScheduler.LoadMachines(Action<Svelto.DataStructures.ReadOnlyDictionary<string, MachineData>> onLoaded)
	{
		onLoaded(new Svelto.DataStructures.ReadOnlyDictionary<string, MachineData>(this.ConfigStore.GetRecordsByName()));
	}
}
/// <summary>
/// Sends the GetClientPings network event with the packet given through Inject.
/// </summary>
internal sealed class GetClientPingsCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
	private ItemStatsPacket packet;
	[Inject]
	public NetworkEventSender Dispatcher
	{
		private get;
		set;
	}
	public void Execute()
	{
		this.Dispatcher.SendEvent(NetworkEvents.NetworkEvent.GetClientPings, this.packet);
	}
	/// <summary>
	/// Uses an "as" cast, so an argument of any other type leaves the packet null rather than
	/// throwing. Returning this allows Inject(...).Execute() chaining.
	/// </summary>
	public Svelto.Command.ICommand Inject(object a)
	{
		this.packet = (a as ItemStatsPacket);
		return this;
	}
}
/// <summary>
/// Photon request with operation code 2 that carries the target name under parameter key 1.
/// </summary>
internal sealed class RemovePendingInviteRequest : DefaultAlternativeService<IList<Friend>>, IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>, CancelInviteRequest, IServiceRequest
{
	private string targetName;
	public RemovePendingInviteRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518518191), 0)
	{
	}
	protected override byte GetOperationCode()
	{
		return 2;
	}
	public void Inject(string a)
	{
		this.targetName = a;
	}
	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>
			{
				{
					1,
					this.targetName
				}
			}
		};
	}
	/// <summary>
	/// Ignores the response contents. It removes the first known friend whose name matches the
	/// target, and removes nothing when there is no match; with duplicates, only the first goes.
	/// The result is a read-only view of the shared live list, so later changes to the registry
	/// show through it.
	/// </summary>
	protected override IList<Friend> ParseResponse(OperationResponse a)
	{
		Friend friend = InviteRegistry.KnownFriends.Find((Friend f) => f.GetName() == this.targetName);
		if (friend != null)
		{
			InviteRegistry.KnownFriends.Remove(friend);
		}
		return InviteRegistry.KnownFriends.AsReadOnly();
	}
}
/// <summary>
/// Small state machine for one incoming invite at a time. SetPendingInvite moves Idle to Pending,
/// the next tick after Activate shows the popup and moves to Shown, and every user action or
/// SetPopup returns to Idle.
/// </summary>
internal sealed class PlatoonInvitePresenter : ITickable, ITickableBase
{
	private enum InviteState
	{
		Idle,
		Pending,
		Shown
	}
	private string pendingInviter;
	private InviteState state;
	private bool isActive;
	private PlatoonInvitePopup popup;
	private PlatoonController platoonController;
	[Inject]
	internal PlatoonController PlatoonController
	{
		private get
		{
			return this.platoonController;
		}
		set
		{
			this.platoonController = value;
		}
	}
	public void Activate()
	{
		this.isActive = true;
	}
	/// <summary>
	/// Accepted only from Idle, so an invite arriving while another is pending or shown is dropped.
	/// </summary>
	public void SetPendingInvite(string inviter)
	{
		if (this.state == InviteState.Idle)
		{
			this.pendingInviter = inviter;
			this.state = InviteState.Pending;
		}
	}
	/// <summary>
	/// Does nothing until Activate has been called. The popup is shown once per pending invite,
	/// because the state leaves Pending at the same moment.
	/// </summary>
	public void Tick(float a)
	{
		if (!this.isActive)
		{
			return;
		}
		if (this.state == InviteState.Pending)
		{
			this.ShowPopup();
			this.state = InviteState.Shown;
		}
	}
	/// <summary>
	/// Resetting to Idle here means an invite still pending when a popup is assigned is never
	/// shown.
	/// </summary>
	public void SetPopup(PlatoonInvitePopup invitePopup)
	{
		this.state = InviteState.Idle;
		this.popup = invitePopup;
	}
	/// <summary>
	/// Both accept and decline act on the last stored inviter name and hand the service call to the
	/// controller.
	/// </summary>
	public void AcceptPendingInvite()
	{
		this.state = InviteState.Idle;
		this.PlatoonController.JoinPlatoon(this.pendingInviter);
	}
	public void DeclineInvite()
	{
		this.state = InviteState.Idle;
		this.PlatoonController.RemoveInvite(this.pendingInviter);
	}
	public void RequestLeave()
	{
		this.state = InviteState.Idle;
		this.PlatoonController.LeavePlatoon();
	}
	/// <summary>
	/// Hide is called only when a popup exists and is enabled. The state returns to Idle either
	/// way.
	/// </summary>
	public void HidePopup()
	{
		this.state = InviteState.Idle;
		if (this.popup != null && this.popup.enabled)
		{
			this.popup.Hide();
		}
	}
	/// <summary>
	/// With no popup set, nothing is displayed, yet Tick still marks the invite as Shown.
	/// </summary>
	private void ShowPopup()
	{
		if (this.popup != null)
		{
			this.popup.Show(this.pendingInviter);
		}
	}
}
internal static class TargetRadiusTable
{
	/// <summary>
	/// Precomputes half and reciprocal from the radius. For example, 0.2 gives 0.1 and 5, and 0.1
	/// gives 0.05 and 10. A radius of 0 yields an infinite reciprocal rather than an exception.
	/// </summary>
	internal struct RadiusSettings
	{
		public float Radius;
		public float HalfRadius;
		public float InverseRadius;
		public RadiusSettings(float a)
		{
			this.Radius = a;
			this.HalfRadius = this.Radius * 0.5f;
			this.InverseRadius = 1f / this.Radius;
		}
	}
	/// <summary>
	/// Public and mutable. A target type with no entry makes the indexer throw
	/// KeyNotFoundException.
	/// </summary>
	public static Dictionary<TargetType, TargetRadiusTable.RadiusSettings> RadiusByTarget = new Dictionary<TargetType, TargetRadiusTable.RadiusSettings>(default(TargetTypeComparer))
	{
		{
			TargetType.Player,
			new TargetRadiusTable.RadiusSettings(0.2f)
		},
		{
			TargetType.TeamBase,
			new TargetRadiusTable.RadiusSettings(0.1f)
		},
		{
			TargetType.FusionTower,
			new TargetRadiusTable.RadiusSettings(0.1f)
		}
	};
}
/// <summary>
/// Keeps a symmetric map from each object's instance ID to the IDs it overlaps. Objects queued with
/// EnqueueCollisionCheck are checked one at a time during physics ticks. When the collision service
/// reports a removed cube, every record for it is cleared.
/// </summary>
internal sealed class CubeCollisionResolver : IDependencyInjectable, IPhysicallyTickable, ITickableBase
{
	private Queue<GameObject> pendingChecks = new Queue<GameObject>();
	private GameObject currentObject;
	private int frameDelay;
	private Dictionary<int, HashSet<int>> collisions = new Dictionary<int, HashSet<int>>();
	private BadgeEventSource collisionService;
	private IGameplayService entityRemover;
	private HudRefresher sceneRegistry;
	private CubeViewController objectActivator;
	[Inject]
	internal BadgeEventSource CollisionService
	{
		private get
		{
			return this.collisionService;
		}
		set
		{
			this.collisionService = value;
		}
	}
	[Inject]
	internal IGameplayService EntityRemover
	{
		private get
		{
			return this.entityRemover;
		}
		set
		{
			this.entityRemover = value;
		}
	}
	[Inject]
	internal HudRefresher SceneRegistry
	{
		private get
		{
			return this.sceneRegistry;
		}
		set
		{
			this.sceneRegistry = value;
		}
	}
	[Inject]
	internal CubeViewController ObjectActivator
	{
		private get
		{
			return this.objectActivator;
		}
		set
		{
			this.objectActivator = value;
		}
	}
	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.CollisionService.AddCubeRemovedListener(new Action<Byte3, PlacedObject>(delegate(Byte3 a, PlacedObject b)
		{
			this.RemoveAllCollisions(b.GetGameObject());
		}));
	}
	/// <summary>
	/// The HashSet drops duplicates, so reporting the same pair twice records it once.
	/// </summary>
	private void AddCollision(GameObject a, GameObject b)
	{
		int instanceID = a.GetInstanceID();
		int instanceID2 = b.GetInstanceID();
		if (this.collisions.ContainsKey(instanceID))
		{
			this.collisions[instanceID].Add(instanceID2);
			return;
		}
		HashSet<int> hashSet = new HashSet<int>();
		hashSet.Add(instanceID2);
		this.collisions[instanceID] = hashSet;
	}
	/// <summary>
	/// Removes the object's own entry and then scans every other set for its ID. Sets left empty
	/// stay in the map, which CheckCollisions treats as no collision because it tests the count.
	/// </summary>
	private void RemoveAllCollisions(GameObject a)
	{
		int instanceID = a.GetInstanceID();
		if (this.collisions.ContainsKey(instanceID))
		{
			this.collisions.Remove(instanceID);
		}
		using (Dictionary<int, HashSet<int>>.Enumerator enumerator = this.collisions.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, HashSet<int>> current = enumerator.Current;
				if (current.Value != null && current.Value.Contains(instanceID))
				{
					current.Value.Remove(instanceID);
				}
			}
		}
	}
	/// <summary>
	/// Drops the whole entry once its set becomes empty, and does nothing for an unknown object.
	/// </summary>
	private void RemoveCollision(GameObject a, GameObject b)
	{
		int instanceID = a.GetInstanceID();
		int instanceID2 = b.GetInstanceID();
		if (this.collisions.ContainsKey(instanceID))
		{
			HashSet<int> hashSet = this.collisions[instanceID];
			hashSet.Remove(instanceID2);
			if (hashSet.Count == 0)
			{
				this.collisions.Remove(a.GetInstanceID());
				return;
			}
			this.collisions[instanceID] = hashSet;
		}
	}
	/// <summary>
	/// Any recorded overlap disables the cube's colliders and reports true. Otherwise, an object
	/// that carries the checker component moves to the verified layer and loses all its records. An
	/// object without the component only returns false.
	/// </summary>
	private bool CheckCollisions(GameObject a)
	{
		int instanceID = a.GetInstanceID();
		if (this.collisions.ContainsKey(instanceID))
		{
			int count = this.collisions[instanceID].Count;
			if (count > 0)
			{
				this.ObjectActivator.SetCubeCollidersEnabled(a, false);
				return true;
			}
		}
		CubeCollisionCheckerComponent component = a.GetComponent<CubeCollisionCheckerComponent>();
		if (component)
		{
			component.MoveToVerifiedCollisionLayer();
			this.RemoveAllCollisions(a);
		}
		return false;
	}
	/// <summary>
	/// Updates both directions together, so the map stays symmetric whichever object is passed
	/// first.
	/// </summary>
	public void SetCollisionPair(GameObject a, GameObject b, bool g)
	{
		if (g)
		{
			this.AddCollision(a, b);
			this.AddCollision(b, a);
			return;
		}
		this.RemoveCollision(a, b);
		this.RemoveCollision(b, a);
	}
	public void EnqueueCollisionCheck(GameObject a)
	{
		this.pendingChecks.Enqueue(a);
	}
	/// <summary>
	/// Trace: on tick 1 an object is dequeued and the delay is set to 2. On tick 2 the check is
	/// skipped and the delay resets to 0. On tick 3 the object is checked and cleared. On tick 4
	/// the next object is dequeued. A null dequeue leaves the delay at 0, so the next object is
	/// taken on the following tick.
	/// </summary>
	public void PhysicsTick(float a)
	{
		if (this.pendingChecks.Count > 0 && this.currentObject == null && this.frameDelay == 0)
		{
			this.currentObject = this.pendingChecks.Dequeue();
			if (this.currentObject != null)
			{
				this.frameDelay = 2;
			}
			return;
		}
		if (this.frameDelay == 0 && this.currentObject != null)
		{
			// On an overlap, the resolver logs remotely and locally and shows an error window. It
			// then finds the first player item whose cube object is the checked object and removes
			// that cube through EntityRemover.
			if (this.CheckCollisions(this.currentObject))
			{
				RemoteLogger.LogError(StringResolver.ResolveString(1518551005), StringResolver.ResolveString(1518550949) + this.currentObject.GetType().ToString(), null, null);
				UnityEngine.Debug.Log(StringResolver.ResolveString(1518550908) + this.currentObject.GetType().ToString());
				ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518550867)), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518550840))), null, true);
				HashSet<InventoryItem> hashSet = this.CollisionService.GetPlayers();
				foreach (InventoryItem current in hashSet)
				{
					GameObject gameObject = this.CollisionService.GetCubeObject(current.cubeGridPos);
					if (gameObject == this.currentObject)
					{
						this.EntityRemover.RemoveItemCube(current);
						break;
					}
				}
			}
			this.currentObject = null;
		}
		if (this.frameDelay > 0)
		{
			this.frameDelay = 0;
		}
	}
}
/// <summary>
/// Photon purchase request with operation code 98. It sends the transaction type under key 94, the
/// item id under key 109, and the client build under key 99.
/// </summary>
internal sealed class RobotShopTransactionRequest : QuitOnFailureRequest<RobotShopTransactionResult>, IAnswerOnComplete<RobotShopTransactionResult>, IServiceRequest<PurchaseRequestData2>, PurchaseRequest, IServiceRequest
{
	private PurchaseRequestData2 purchaseData;
	public RobotShopTransactionRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518563157), 0)
	{
	}
	protected override byte GetOperationCode()
	{
		return 98;
	}
	/// <summary>
	/// Stores a new PurchaseRequestData2 built from the argument instead of keeping the caller's
	/// object.
	/// </summary>
	public void Inject(PurchaseRequestData2 a)
	{
		this.purchaseData = new PurchaseRequestData2(a);
	}
	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>
			{
				{
					94,
					(int)this.purchaseData.GetRobotShopTransactionType()
				},
				{
					109,
					(int)this.purchaseData.GetItemId()
				},
				{
					99,
					GA.SettingsGA.Build
				}
			}
		};
	}
	/// <summary>
	/// Expects a Hashtable under parameter 110; a missing key makes the dictionary indexer throw.
	/// The entry at the resolved key is converted to an int and cast to the transaction type enum.
	/// </summary>
	protected override RobotShopTransactionResult ParseResponse(OperationResponse a)
	{
		ExitGames.Client.Photon.Hashtable hashtable = (ExitGames.Client.Photon.Hashtable)a.Parameters[110];
		RobotShopTransactionType transactionType = (RobotShopTransactionType)Convert.ToInt32(hashtable[StringResolver.ResolveString(1518563144)]);
		return new RobotShopTransactionResult(transactionType);
	}
}
