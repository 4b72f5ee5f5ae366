using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using Mothership;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using SocialServiceLayer.Photon;
using UnityEngine;
using Xunit;

public class SocialTests : IDisposable
{
    private MainLevel _level;

    public SocialTests()
    {
        EngineLoop.Reset();
        Authentication.User.Initialize("me", null, null, false, new List<object>());
        InviteRegistry.cachedFriends = null;
        InviteRegistry.currentPlatoon = new ItemGroup2();
        ClearRequests();
    }

    public void Dispose()
    {
        if (_level != null)
        {
            ((ICompositionRoot)_level).OnContextDestroyed();
        }
        ClearRequests();
        InviteRegistry.cachedFriends = null;
        Authentication.User.Logout();
    }

    private static void Push(SocialEventCode code, params object[] parameters)
    {
        Dictionary<byte, object> values = new Dictionary<byte, object>();
        for (int i = 0; i < parameters.Length; i += 2)
        {
            values[(byte)(SocialParameterCode)parameters[i]] = parameters[i + 1];
        }
        SocialSession.DispatchEvent(new EventData { Code = (byte)code, Parameters = values });
    }

    internal static List<OperationRequest> Serve(object router, Func<OperationRequest, Dictionary<byte, object>> answer, short returnCode = 0)
    {
        Queue<IPhotonOperation> queued = (Queue<IPhotonOperation>)typeof(PhotonBaseClient).GetField("_queued", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(router);
        List<OperationRequest> sent = new List<OperationRequest>();
        for (int count = queued.Count; count > 0; count--)
        {
            IPhotonOperation operation = queued.Dequeue();
            OperationRequest request = operation.CreateRequest();
            sent.Add(request);
            operation.HandleResponse(new OperationResponse { OperationCode = request.OperationCode, ReturnCode = returnCode, Parameters = answer(request) });
        }
        return sent;
    }

    internal static void ClearRequests()
    {
        ((PhotonBaseClient)CubeDataSingleton.GetInstance().GetManager()).Disconnect();
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        ((PhotonBaseClient)SharedContext.GetInstance().GetItems()).Disconnect();
    }

    private static string[] Sorted(params string[] names)
    {
        string[] sorted = (string[])names.Clone();
        Array.Sort(sorted, StringComparer.Ordinal);
        return sorted;
    }

    private static Dictionary<byte, object> Echo(OperationRequest request)
    {
        return new Dictionary<byte, object>(request.Parameters);
    }

    private static FriendLayout BuildFriendLayout(IContainer container)
    {
        GameObject holder = new GameObject("FriendLayout");
        FriendLayout layout = holder.AddComponent<FriendLayout>();
        layout._friendSearchEdit = new GameObject("search").AddComponent<UIInput>();
        layout._friendSearchEdit.gameObject.AddComponent<UIEventListener>();
        layout._friendNotFoundPanel = new GameObject("notFound").AddComponent<PanelFlasher>();
        layout._friendPlayerList = new GameObject("players").AddComponent<FriendPlayerList>();
        layout.friendButton = new GameObject("friendButton").AddComponent<UIToggle>();
        container.Inject(layout);
        return layout;
    }

    [Fact]
    public void C1_FriendsListInviteAcceptAndRemove()
    {
        MainLevel level = _level = new MainLevel();
        FriendsManager friends = level.container.Build<FriendsManager>();
        FriendLayout layout = BuildFriendLayout(level.container);
        ((IWaitForFrameworkInitialization)friends).OnFrameworkInitialized();
        List<string> accepted = new List<string>();
        friends.AddAcceptedListener(accepted.Add);

        Serve(CubeDataSingleton.GetInstance().GetManager(), request => new Dictionary<byte, object> { { (byte)SocialParameterCode.FriendList, new[] { new Friend("ann", FriendStatus.Accepted) } } });
        Assert.False(friends.IsFriendOnline("ann"));
        Push(SocialEventCode.FriendStatusChanged, SocialParameterCode.UserName, "ann", SocialParameterCode.IsOnline, true);
        Push(SocialEventCode.FriendInviteReceived, SocialParameterCode.UserName, "bob");

        Assert.True(friends.IsFriendOnline("ann"));
        Assert.Equal(new[] { "bob" }, accepted.ToArray());
        Assert.Equal(new[] { "bob", "ann" }, layout._friendPlayerList.GetPlayerNames());

        Assert.True(layout._friendPlayerList.SelectCommand("bob", FriendsConstants.POPUP_ITEM_ACCEPT));
        List<OperationRequest> sent = Serve(CubeDataSingleton.GetInstance().GetManager(), Echo);
        Assert.Equal((byte)SocialOperationCode.AcceptFriend, sent[0].OperationCode);
        Assert.Equal("bob", sent[0].Parameters[(byte)SocialParameterCode.UserName]);
        Assert.Equal(new[] { "ann", "bob" }, layout._friendPlayerList.GetPlayerNames());

        Push(SocialEventCode.FriendRemoved, SocialParameterCode.UserName, "ann");
        Assert.False(friends.IsFriendOnline("ann"));
        Assert.Equal(new[] { "bob" }, layout._friendPlayerList.GetPlayerNames());
    }

    [Fact]
    public void C2_PlatoonJoinReadyLeaderChangeAndLeave()
    {
        MainLevel level = _level = new MainLevel();
        PlatoonController platoons = level.container.Build<PlatoonController>();
        PlatoonLayout layout = new GameObject("PlatoonLayout").AddComponent<PlatoonLayout>();
        platoons.SetPlatoonLayout(layout);
        ((IWaitForFrameworkInitialization)platoons).OnFrameworkInitialized();
        string me = PlatoonController.GetLocalUsername();

        Push(SocialEventCode.PlatoonInviteAccepted, SocialParameterCode.PlatoonId, "p1", SocialParameterCode.PlatoonLeader, me, SocialParameterCode.UserList, new[] { me, "ann", "bob" }, SocialParameterCode.StatusList, new[] { 1, 0, 0 });
        Assert.Equal(me, layout.GetLeader());
        Assert.True(layout.IsLocalLeader());
        Assert.Equal(Sorted("ann", "bob", me), Sorted(layout.GetMembers()));

        Push(SocialEventCode.PlatoonMemberStatusChanged, SocialParameterCode.UserName, "ann", SocialParameterCode.Status, (int)auj.auk.Ready);
        Assert.Equal(auj.auk.Ready, InviteRegistry.currentPlatoon.FindItem("ann").ryc);

        Push(SocialEventCode.PlatoonLeaderChanged, SocialParameterCode.PlatoonLeader, "ann");
        Assert.Equal("ann", layout.GetLeader());
        Assert.False(layout.IsLocalLeader());

        Push(SocialEventCode.PlatoonMemberLeft, SocialParameterCode.UserName, "bob");
        Assert.Equal(Sorted("ann", me), Sorted(layout.GetMembers()));

        Push(SocialEventCode.PlatoonDisbanded, SocialParameterCode.PlatoonId, "p1");
        Assert.Null(layout.GetLeader());
        Assert.Empty(layout.GetMembers());
    }

    [Fact]
    public void C3_AChatChannelReceivesAndKeepsItsMessages()
    {
        MainLevel level = _level = new MainLevel();
        MothershipController chat = (MothershipController)level.container.Build<ChatPresenterBase>();
        chat.WorldChannelHandler.SetValues("general", true, true);
        ChatChannels room = chat.CreateChannel(ChatChannels.ChannelType.Platoon, "room", 0);
        chat.SetCurrentChannel(room);

        ChatPeer peer = (ChatPeer)SharedContext.GetInstance().GetItems();
        peer.OnEvent(new EventData
        {
            Code = (byte)ChatServiceLayer.Photon.ChatEventCode.ChatMessage,
            Parameters = new Dictionary<byte, object>
            {
                { 1, (int)ChatChannels.ChannelType.Platoon }, { 2, "hello" }, { 3, "room" }, { 5, "ann" }, { 6, false }, { 7, 0 },
                { 14, false }, { 15, false }, { 16, false }, { 19, false }, { 20, 0 }, { 21, 0 }
            }
        });

        TimedNotice[] messages = chat.GetChannelMessages(room);
        Assert.Contains(messages, message => message.GetText().Contains("hello"));
        Assert.True(chat.IsChannelActive(ChatType.Platoon));
    }

    private static FriendsManager StartFriends(MainLevel level, out FriendLayout layout, params Friend[] list)
    {
        FriendsManager friends = level.container.Build<FriendsManager>();
        layout = BuildFriendLayout(level.container);
        ((IWaitForFrameworkInitialization)friends).OnFrameworkInitialized();
        Serve(CubeDataSingleton.GetInstance().GetManager(), request => new Dictionary<byte, object> { { (byte)SocialParameterCode.FriendList, list } });
        return friends;
    }

    [Fact]
    public void FriendRequestsAreCheckedBeforeSendingAndASentInviteCanBeWithdrawn()
    {
        FriendLayout layout;
        FriendsManager friends = StartFriends(_level = new MainLevel(), out layout, new Friend("ann", FriendStatus.Accepted));
        object social = CubeDataSingleton.GetInstance().GetManager();

        friends.SendFriendRequest("bad" + StringResolver.ResolveString(1518546456));
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_INVALID_USERNAME.ToString(), layout._friendNotFoundPanel.GetMessage());
        friends.SendFriendRequest("ME");
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_USER_IS_SELF.ToString(), layout._friendNotFoundPanel.GetMessage());
        friends.SendFriendRequest("ann");
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_USER_ALREADY_FRIENDS.ToString(), layout._friendNotFoundPanel.GetMessage());
        Assert.Empty(Serve(social, Echo));

        friends.SendFriendRequest("cid");
        Assert.Equal((byte)SocialOperationCode.InviteFriend, Serve(social, Echo)[0].OperationCode);
        friends.SendFriendRequest("cid");
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_INVITE_ALREADY_SENT.ToString(), layout._friendNotFoundPanel.GetMessage());

        friends.WithdrawInvite("cid");
        List<OperationRequest> sent = Serve(social, Echo);
        Assert.Equal((byte)SocialOperationCode.CancelInvite, sent[0].OperationCode);
        Assert.Equal(new[] { "ann" }, layout._friendPlayerList.GetPlayerNames());
    }

    [Fact]
    public void ARefusedOrFullFriendRequestShowsTheReason()
    {
        FriendLayout layout;
        List<Friend> many = new List<Friend>();
        for (int i = 0; i < 200; i++)
        {
            many.Add(new Friend("f" + i, FriendStatus.Accepted));
        }
        FriendsManager friends = StartFriends(_level = new MainLevel(), out layout);
        object social = CubeDataSingleton.GetInstance().GetManager();

        friends.SendFriendRequest("zed");
        Serve(social, Echo, (short)SocialErrorCode.STR_SOCIAL_REASON_USER_DOES_NOT_EXIST);
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_USER_DOES_NOT_EXIST.ToString(), layout._friendNotFoundPanel.GetMessage());
        Assert.Empty(layout._friendPlayerList.GetPlayerNames());

        Push(SocialEventCode.FriendListChanged, SocialParameterCode.FriendList, many.ToArray());
        friends.SendFriendRequest("newcomer");
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_MAX_FRIENDS.ToString(), layout._friendNotFoundPanel.GetMessage());
        Assert.Empty(Serve(social, Echo));
    }

    [Fact]
    public void PlatoonInvitesAreCheckedAndOnlyOneIsSentAtATime()
    {
        MainLevel level = _level = new MainLevel();
        PlatoonController platoons = level.container.Build<PlatoonController>();
        PlatoonLayout layout = new GameObject("PlatoonLayout").AddComponent<PlatoonLayout>();
        platoons.SetPlatoonLayout(layout);
        ((IWaitForFrameworkInitialization)platoons).OnFrameworkInitialized();
        object social = CubeDataSingleton.GetInstance().GetManager();
        string me = PlatoonController.GetLocalUsername();
        Func<OperationRequest, Dictionary<byte, object>> server = request => request.OperationCode == (byte)SocialOperationCode.InviteToPlatoon
            ? new Dictionary<byte, object> { { (byte)SocialParameterCode.PlatoonId, "p1" }, { (byte)SocialParameterCode.UserName, "bob" } }
            : new Dictionary<byte, object> { { (byte)SocialParameterCode.PlatoonId, "p1" }, { (byte)SocialParameterCode.PlatoonLeader, me }, { (byte)SocialParameterCode.UserList, new[] { me, "ann" } }, { (byte)SocialParameterCode.StatusList, new[] { 1, 1 } } };
        Serve(social, server);

        platoons.InvitePlayer(me);
        Serve(social, server);
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_USER_IS_SELF.ToString(), layout.GetLastError());
        platoons.InvitePlayer("ann");
        Serve(social, server);
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_ALREADY_INVITED.ToString(), layout.GetLastError());

        platoons.InvitePlayer("bob");
        platoons.InvitePlayer("cid");
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_WAITING_FOR_INVITE_RESPONSE.ToString(), layout.GetLastError());
        List<OperationRequest> sent = Serve(social, server);
        Assert.Equal((byte)SocialOperationCode.InviteToPlatoon, Assert.Single(sent).OperationCode);
        Assert.Equal("bob", sent[0].Parameters[(byte)SocialParameterCode.UserName]);

        platoons.InvitePlayer("dan");
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_PLATOON_IS_FULL.ToString(), layout.GetLastError());
        Assert.Empty(Serve(social, server));
        Assert.Equal(Sorted("ann", "bob", me), Sorted(layout.GetMembers()));
    }

    [Fact]
    public void AModerationCommandFromAPlayerWithoutModeratorRightsIsRefusedAndSendsNothing()
    {
        MainLevel level = _level = new MainLevel();
        level.container.Build<ChatModerator>();
        TelemetrySender commands = level.container.Build<TelemetrySender>();
        Assert.True(commands.HasCommand(StringResolver.ResolveString(1518572188)));

        Assert.False(commands.ExecuteCommand(StringResolver.ResolveString(1518572188) + " ann 5 spam"));
        Assert.False(commands.ExecuteCommand(StringResolver.ResolveString(1518572509) + " ann 5 spam"));

        Assert.Empty(Serve(SharedContext.GetInstance().GetItems(), Echo));
    }
}
