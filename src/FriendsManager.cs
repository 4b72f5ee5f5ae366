using Mothership;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed partial class FriendsManager : IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
    private IList<Friend> _friends;

    private FriendLayout _layout;

    private FriendsSession _session;

    private bool _requestPending;

    private ItemGroup2 _platoon;

    private Action _onChanged;

    private Action _onUpdated;

    private Action<string> _onAccepted;

    private Action<string> _onNotified;

    public FriendsManager()
    {
        _friends = new List<Friend>();
        _onChanged = () =>
        {
        };
        _onUpdated = () =>
        {
        };
        _onAccepted = IgnoreAccepted;
        _onNotified = (string name) =>
        {
        };
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddChangedListener(Action listener)
    {
        _onChanged += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveChangedListener(Action listener)
    {
        _onChanged -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddUpdatedListener(Action listener)
    {
        _onUpdated += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveUpdatedListener(Action listener)
    {
        _onUpdated -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddAcceptedListener(Action<string> listener)
    {
        _onAccepted += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveAcceptedListener(Action<string> listener)
    {
        _onAccepted -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddNotifiedListener(Action<string> listener)
    {
        _onNotified += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveNotifiedListener(Action<string> listener)
    {
        _onNotified -= listener;
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        if (Framework != null)
        {
            Framework.RemoveShowListener(OnSocialShown);
        }
        if (_session != null)
        {
            _session.Shutdown();
            _session = null;
        }
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        Framework.AddShowListener(OnSocialShown);
        _session = Factory.Create();
        _session.AddDisconnectedListener(delegate
        {
            _friends = new List<Friend>();
            RefreshView();
            UpdateNotifications();
            _onChanged();
        });
        _session.AddConnectedListener(RequestFriendsList);
        RegisterMessageListeners();
        RequestFriendsList();
    }

    [Inject]
    public SocialScreen Framework { private get; set; }

    [Inject]
    public IRewardSource Requests { private get; set; }

    [Inject]
    public EventDispatcherFactoryBase Factory { private get; set; }

    [Inject]
    public CommandBuilder Builder { private get; set; }

    [Inject]
    public FriendSlots InviteService { private get; set; }

    [Inject]
    public GameStateStore ProfileUpdater { private get; set; }

    public bool IsReady()
    {
        if (_session == null)
        {
            return false;
        }
        return _session.IsConnected();
    }

    public void SetLayout(FriendLayout layout)
    {
        _layout = layout;
        ApplyFriendStatus();
    }

    public void ClearLayout()
    {
        _layout = null;
    }

    public void SendFriendRequest(string name)
    {
        AddFriendContext context = new AddFriendContext();
        context.Name = name;
        if (!NameSanitizer.TryCleanName(ref context.Name))
        {
            _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_INVALID_USERNAME.ToString()), false);
            return;
        }
        if (!_requestPending)
        {
            if (IsSelf(context.Name))
            {
                _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_USER_IS_SELF.ToString()), false);
                return;
            }
            if (_friends.Count >= 200)
            {
                _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_MAX_FRIENDS.ToString()), false);
                return;
            }
            Friend existing = _friends.Where(context.MatchesName).FirstOrDefault<Friend>();
            if (existing != null)
            {
                SocialErrorCode reason;
                if (existing.GetPresence() == FriendStatus.Accepted)
                {
                    reason = SocialErrorCode.STR_SOCIAL_REASON_USER_ALREADY_FRIENDS;
                }
                else
                {
                    reason = SocialErrorCode.STR_SOCIAL_REASON_INVITE_ALREADY_SENT;
                }
                _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(reason.ToString()), false);
                return;
            }
            SendFriendInviteRequest request = ((IServiceRequestFactory)Requests).Create<SendFriendInviteRequest, string>(context.Name);
            request.SetAnswer(new ServiceAnswer<IList<Friend>>(OnFriendRequestSent, OnFriendRequestFailed));
            request.Execute();
            _requestPending = true;
            MachineSetup.TrackFriendInviteSent();
        }
    }

    public void AcceptInvite(string name)
    {
        string friendName = name;
        if (IsSelf(friendName))
        {
            _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_USER_IS_SELF.ToString()), false);
            return;
        }
        Friend friend = _friends.Where((Friend candidate) => candidate.GetName() == friendName).FirstOrDefault<Friend>();
        if (friend == null || friend.GetPresence() != FriendStatus.InvitePending)
        {
            _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()), false);
            return;
        }
        AcceptInviteRequest request = ((IServiceRequestFactory)Requests).Create<AcceptInviteRequest, string>(friendName);
        request.SetAnswer(new ServiceAnswer<IList<Friend>>((IList<Friend> friends) =>
        {
            ApplyFriendsAndNotify(friendName, friends);
        }, new Action<ServiceBehaviour>(OnServiceError)));
        request.Execute();
        _onNotified(friendName);
        MachineSetup.gut();
    }

    public void DeclineInvite(string name)
    {
        CancelInviteContext context = new CancelInviteContext();
        context.Name = name;
        context.Owner = this;
        if (IsSelf(context.Name))
        {
            _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_USER_IS_SELF.ToString()), false);
            return;
        }
        Friend friend = _friends.Where(context.MatchesName).FirstOrDefault<Friend>();
        if (friend == null || friend.GetPresence() != FriendStatus.InvitePending)
        {
            _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()), false);
            return;
        }
        CancelInviteRequest request = ((IServiceRequestFactory)Requests).Create<CancelInviteRequest, string>(context.Name);
        request.SetAnswer(new ServiceAnswer<IList<Friend>>(context.ApplyList, new Action<ServiceBehaviour>(OnServiceError)));
        request.Execute();
        _onNotified(context.Name);
        MachineSetup.TrackFriendInviteDeclined();
    }

    public void WithdrawInvite(string name)
    {
        WithdrawInviteContext context = new WithdrawInviteContext();
        context.Name = name;
        context.Owner = this;
        if (IsSelf(context.Name))
        {
            _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_USER_IS_SELF.ToString()), false);
            return;
        }
        Friend friend = _friends.Where(context.MatchesName).FirstOrDefault<Friend>();
        if (friend == null || friend.GetPresence() != FriendStatus.InviteSent)
        {
            _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()), false);
            return;
        }
        WithdrawInviteRequest request = ((IServiceRequestFactory)Requests).Create<WithdrawInviteRequest, string>(context.Name);
        request.SetAnswer(new ServiceAnswer<IList<Friend>>(context.ApplyList, new Action<ServiceBehaviour>(OnServiceError)));
        request.Execute();
        MachineSetup.TrackFriendRemoved();
    }

    public void DeleteFriend(string name)
    {
        DeleteFriendContext context = new DeleteFriendContext();
        context.Name = name;
        context.Owner = this;
        if (IsSelf(context.Name))
        {
            _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_USER_IS_SELF.ToString()), false);
            return;
        }
        Friend friend = _friends.Where(context.MatchesName).FirstOrDefault<Friend>();
        if (friend == null || friend.GetPresence() != FriendStatus.Accepted)
        {
            _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()), false);
            return;
        }
        DeleteFriendRequest request = ((IServiceRequestFactory)Requests).Create<DeleteFriendRequest, string>(context.Name);
        request.SetAnswer(new ServiceAnswer<IList<Friend>>(context.ApplyList, new Action<ServiceBehaviour>(OnServiceError)));
        request.Execute();
        _onNotified(context.Name);
        MachineSetup.TrackFriendRemoved();
        InviteService.RemoveFriendIfPresent(context.Name);
    }

    public void ApplyForFriend(string name)
    {
        InviteService.ReserveSlot(name, OnSlotReserved);
    }

    public bool IsFriendOnline(string name)
    {
        FindFriendContext context = new FindFriendContext();
        context.Name = name;
        Friend friend = _friends.Where(context.MatchesName).FirstOrDefault<Friend>();
        if (friend != null)
        {
            return friend.IsOnline();
        }
        return false;
    }

    public void ShowSocialPanel()
    {
        Builder.Build<SocialPanelCommand>().Execute();
    }

    public void ShowProfileFor(string name)
    {
        Builder.Build<SelectMapCommand>().Inject(name).Execute();
    }

    public void SetPlatoon(ItemGroup2 platoon)
    {
        _platoon = platoon;
        _layout.PlatoonUpdate();
    }

    public ItemGroup2 GetPlatoon()
    {
        return _platoon;
    }

    private void ResetFriends()
    {
        _friends = new List<Friend>();
        RefreshView();
        UpdateNotifications();
        _onChanged();
    }

    private void RequestFriendsList()
    {
        FriendsListRequest request = ((IServiceRequestFactory)Requests).Create<FriendsListRequest>();
        request.SetAnswer(new ServiceAnswer<IList<Friend>>(OnFriendsListLoaded, (ServiceBehaviour behaviour) =>
        {
            SocialErrorCode code = (SocialErrorCode)behaviour.errorCode;
            if (code == SocialErrorCode.STR_SOCIAL_REASON_UNEXPECTED_ERROR)
            {
                RemoteLogger.LogErrorCached(behaviour.errorTitle, behaviour.errorBody, null, null);
            }
            _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(code.ToString()), true);
        }));
        request.ForceRefresh();
        request.Execute();
    }

    private void OnException(Exception exception)
    {
        Utility.Console.LogError(StringResolver.ResolveString(1518536192));
    }

    private void OnFriendsListLoaded(IList<Friend> friends)
    {
        _friends = friends;
        RefreshView();
        UpdateNotifications();
        _onChanged();
        MachineSetup.TrackFriendCount(_friends.Count);
    }

    private void RegisterMessageListeners()
    {
        ((IMessageListener)_session).Subscribe<FriendAcceptedEvent, NamedItemList>(delegate(NamedItemList message)
        {
            OnFriendAccepted(message.name, message.items);
        });
        ((IMessageListener)_session).Subscribe<FriendRemovedEvent, NamedItemList>(delegate(NamedItemList message)
        {
            OnFriendRemoved(message.name, message.items);
        });
        ((IMessageListener)_session).Subscribe<InviteSentEvent, NamedItemList>(OnInviteSent);
        ((IMessageListener)_session).Subscribe<IFriendInviteEvents, NamedItemList>(OnInviteWithdrawnEvent);
        ((IMessageListener)_session).Subscribe<IFriendEventHandler, NamedItemList>(OnFriendEvent);
        ((IMessageListener)_session).Subscribe<FriendsLoadedEvent, IList<Friend>>(delegate(IList<Friend> friends)
        {
            _friends = friends;
            _onChanged();
            RefreshView();
        });
        ((IMessageListener)_session).Subscribe<FriendsRefreshEvent, IList<Friend>>(OnFriendsRefreshed);
    }

    private void OnFriendRequestSent(IList<Friend> friends)
    {
        _friends = friends;
        _requestPending = false;
        RefreshView();
    }

    private void OnFriendAccepted(string name, IList<Friend> friends)
    {
        _friends = friends;
        RefreshView();
        _onAccepted(name);
    }

    private void ApplyAcceptedAndNotify(string name, IList<Friend> friends)
    {
        ApplyFriendsAndNotify(name, friends);
        _onNotified(name);
        _onChanged();
    }

    private void ApplyAccepted(string name, IList<Friend> friends)
    {
        ApplyFriendsAndNotify(name, friends);
    }

    private void ApplyFriendsAndNotify(string name, IList<Friend> friends)
    {
        _friends = friends;
        _onNotified(name);
        RefreshView();
        _onChanged();
    }

    private void ApplyRemoval(string name, IList<Friend> friends)
    {
        _friends = friends;
        _onNotified(name);
        RefreshView();
        _onChanged();
        InviteService.RemoveFriendIfPresent(name);
    }

    private void OnFriendRemoved(string name, IList<Friend> friends)
    {
        ApplyRemoval(name, friends);
    }

    private void OnInviteWithdrawn(string name, IList<Friend> friends)
    {
        ApplyRemoval(name, friends);
    }

    private void OnFriendsRefreshed(IList<Friend> friends)
    {
        _friends = friends;
        _onChanged();
        RefreshView();
    }

    private void OnFriendRequestFailed(ServiceBehaviour behaviour)
    {
        _requestPending = false;
        OnServiceError(behaviour);
    }

    private void OnServiceError(ServiceBehaviour behaviour)
    {
        SocialErrorCode code = (SocialErrorCode)behaviour.errorCode;
        if (code == SocialErrorCode.STR_SOCIAL_REASON_UNEXPECTED_ERROR)
        {
            behaviour.SetAlternativeBehaviour(() =>
            {
            }, StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518578157)));
            ErrorWindow.ShowServiceErrorWindow(behaviour);
            return;
        }
        _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(code.ToString()), false);
    }

    private void RefreshView()
    {
        ApplyFriendStatus();
        _onUpdated();
    }

    private int CountPendingInvites()
    {
        return _friends.Where((Friend friend) => friend.GetPresence() == FriendStatus.InvitePending).Count<Friend>();
    }

    private void Notify(string name)
    {
        _onNotified(name);
    }

    private void OnNameChanged(string name)
    {
        UpdateLayout();
    }

    private void UpdateLayout()
    {
        ApplyFriendStatus();
    }

    private void ApplyFriendStatus()
    {
        if (_layout != null)
        {
            _layout.SetFriendStatus(_friends);
        }
    }

    private void OnSocialShown()
    {
        RefreshView();
    }

    private string BuildChannelName(string otherName)
    {
        string ownName = GetOwnName();
        string channel = string.Empty;
        if (ownName.CompareTo(otherName) > 0)
        {
            channel = string.Concat(ownName, otherName, StringResolver.ResolveString(1518536687));
        }
        else
        {
            channel = string.Concat(otherName, ownName, StringResolver.ResolveString(1518536687));
        }
        return channel;
    }

    private static string GetOwnName()
    {
        return StripPrefix(Authentication.User.Instance().Username);
    }

    private static bool IsSelf(string name)
    {
        string ownName = GetOwnName();
        return string.Compare(name, ownName, true) == 0;
    }

    private static string AddPrefix(string name)
    {
        if (!name.StartsWith(StringResolver.ResolveString(1518536658)))
        {
            return string.Concat(StringResolver.ResolveString(1518536658), name);
        }
        return name;
    }

    private static string StripPrefix(string name)
    {
        string prefix = StringResolver.ResolveString(1518536658);
        if (name.StartsWith(prefix))
        {
            return name.Substring(prefix.Length);
        }
        return name;
    }

    private static void IgnoreAccepted(string name)
    {
    }

    private void OnSlotReserved(FriendSlots.SlotResult result)
    {
        switch (result)
        {
            case FriendSlots.SlotResult.Ok:
            {
                ProfileUpdater.ShowCurrentScreen();
                break;
            }
            case FriendSlots.SlotResult.AlreadyExists:
            {
                _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518536647)), false);
                break;
            }
            case FriendSlots.SlotResult.TooMany:
            {
                _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518536610)), false);
                break;
            }
            case FriendSlots.SlotResult.TheyTooMany:
            {
                _layout.ShowError(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518536582)), false);
                break;
            }
        }
    }

    private void OnInviteSent(NamedItemList message)
    {
        ApplyRemoval(message.name, message.items);
    }

    private void OnInviteWithdrawnEvent(NamedItemList message)
    {
        OnInviteWithdrawn(message.name, message.items);
    }

    private void OnFriendEvent(NamedItemList message)
    {
        ApplyAccepted(message.name, message.items);
    }

    private sealed class DeleteFriendContext
    {
        internal string Name;

        internal FriendsManager Owner;

        public DeleteFriendContext()
        {
        }

        internal bool MatchesName(Friend friend)
        {
            return friend.GetName() == Name;
        }

        internal void ApplyList(IList<Friend> friends)
        {
            Owner.ApplyRemoval(Name, friends);
        }
    }

    private sealed class WithdrawInviteContext
    {
        internal string Name;

        internal FriendsManager Owner;

        public WithdrawInviteContext()
        {
        }

        internal bool MatchesName(Friend friend)
        {
            return friend.GetName() == Name;
        }

        internal void ApplyList(IList<Friend> friends)
        {
            Owner.OnInviteWithdrawn(Name, friends);
        }
    }

    private sealed class AddFriendContext
    {
        internal string Name;

        public AddFriendContext()
        {
        }

        internal bool MatchesName(Friend friend)
        {
            return friend.GetName() == Name;
        }
    }

    private sealed class CancelInviteContext
    {
        internal string Name;

        internal FriendsManager Owner;

        public CancelInviteContext()
        {
        }

        internal bool MatchesName(Friend friend)
        {
            return friend.GetName() == Name;
        }

        internal void ApplyList(IList<Friend> friends)
        {
            Owner.OnFriendRemoved(Name, friends);
        }
    }

    private sealed class FindFriendContext
    {
        internal string Name;

        public FindFriendContext()
        {
        }

        internal bool MatchesName(Friend friend)
        {
            return friend.GetName() == Name;
        }
    }
}
