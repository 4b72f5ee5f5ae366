using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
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
        EngineLoop.Reset();
    }

    internal static List<OperationRequest> Serve(object router, Func<OperationRequest, Dictionary<byte, object>> answer)
    {
        Queue<IPhotonOperation> queued = (Queue<IPhotonOperation>)typeof(PhotonBaseClient).GetField("_queued", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(router);
        List<OperationRequest> sent = new List<OperationRequest>();
        for (int count = queued.Count; count > 0; count--)
        {
            IPhotonOperation operation = queued.Dequeue();
            OperationRequest request = operation.CreateRequest();
            sent.Add(request);
            operation.HandleResponse(new OperationResponse { OperationCode = request.OperationCode, ReturnCode = 0, Parameters = answer(request) });
        }
        return sent;
    }

    internal static void ClearRequests()
    {
        foreach (object client in new object[] { CubeDataSingleton.GetInstance().GetManager(), PhotonRequestQueue.GetInstance().GetDispatcher(), SharedContext.GetInstance().GetItems() })
        {
            ((PhotonBaseClient)client).Disconnect();
            typeof(PhotonBaseClient).GetField("_lastServicedFrame", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, -1);
        }
    }

    private static ChatPeer FreshChatPeer()
    {
        ChatPeer peer = new ChatPeer();
        typeof(SingletonBase).GetField("sceneContext", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(SharedContext.GetInstance(), peer);
        return peer;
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

    private static GameServer StartServer(string application, string table)
    {
        string path = NetworkTests.Responses(root =>
        {
            JsonObject section = root[application] as JsonObject;
            if (section == null)
            {
                section = new JsonObject();
                root[application] = section;
            }
            foreach (KeyValuePair<string, JsonNode> entry in JsonNode.Parse(table).AsObject().ToArray())
            {
                section[entry.Key] = entry.Value.DeepClone();
            }
        });
        GameServer server = new GameServer(null, path);
        server.Start();
        File.Delete(path);
        return server;
    }

    private static string FriendBytes(string name, FriendStatus status, bool online)
    {
        byte[] text = System.Text.Encoding.UTF8.GetBytes(name);
        byte[] data = new byte[text.Length + 2];
        data[0] = (byte)status;
        data[1] = online ? (byte)1 : (byte)0;
        Array.Copy(text, 0, data, 2, text.Length);
        return "\"" + Convert.ToBase64String(data) + "\"";
    }

    private MainLevel StartMothership()
    {
        Assert.True(Program.Load("mothership"));
        EngineLoop.Run(3);
        return _level = StartTests.SceneRoot<MainLevel>();
    }

    private static Func<bool> StartUpEnded(MainLevel level)
    {
        bool ended = false;
        level.container.Build<GameBootstrapper>().AddInitializedListener(() => ended = true);
        return () => ended;
    }

    private FriendLayout OpenFriendPanel()
    {
        Assert.True(StartTests.RunUntil(StartUpEnded(_level)));
        Input("click SocialButton");
        return UnityEngine.Object.FindObjectOfType<FriendLayout>();
    }

    private static void Input(params string[] events)
    {
        int frame = Time.frameCount;
        EngineLoop.LoadInput(events.Select(line => (++frame) + " " + line).ToArray());
        EngineLoop.Run(events.Length + 1);
    }

    [Fact]
    public void C1_TheServersFriendListReachesTheFriendPanelWhereInvitesAreAcceptedSentWithdrawnAndFriendsRemoved()
    {
        using GameServer server = StartServer("SocialServer", "{"
            + "\"4\": {\"5\": {\"custom 0[]\": [" + FriendBytes("ann", FriendStatus.Accepted, false) + ", " + FriendBytes("cid", FriendStatus.InvitePending, false) + ", " + FriendBytes("dan", FriendStatus.InviteSent, false) + "]}},"
            + "\"4 events\": {\"5\": {\"1\": \"ann\", \"2\": true}, \"0\": {\"1\": \"bob\"}},"
            + "\"1\": {\"2\": true}, \"0\": {\"1\": {\"request\": 1}}, \"5\": {}, \"3\": {}}");
        MainLevel level = StartMothership();
        Func<bool> started = StartUpEnded(level);
        FriendsManager friends = level.container.Build<FriendsManager>();
        Assert.True(StartTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<FriendLayout>() != null));
        FriendPlayerList list = UnityEngine.Object.FindObjectOfType<FriendLayout>()._friendPlayerList;

        Assert.True(StartTests.RunUntil(() => list.GetPlayerNames().Length == 4 && friends.IsFriendOnline("ann")));
        EngineLoop.Run(20);
        Assert.True(StartTests.RunUntil(() => list.GetPlayerNames().Length == 4 && friends.IsFriendOnline("ann")));
        Assert.Equal(new[] { "bob", "cid", "ann", "dan" }, list.GetPlayerNames());

        Input("click bob" + FriendsConstants.POPUP_ITEM_ACCEPT, "click cid" + FriendsConstants.POPUP_ITEM_ACCEPT);
        Assert.True(StartTests.RunUntil(() => friends.IsFriendOnline("bob") && friends.IsFriendOnline("cid")));
        Input("click _friendSearchEdit", "text eve", "key Return down", "key Return up");
        Assert.True(StartTests.RunUntil(() => list.GetPlayerNames().Contains("eve")));
        Input("click dan" + FriendsConstants.POPUP_ITEM_CANCEL, "click ann" + FriendsConstants.POPUP_ITEM_REMOVE);
        Assert.True(StartTests.RunUntil(() => list.GetPlayerNames().Length == 3));

        Assert.False(friends.IsFriendOnline("ann"));
        Assert.Equal(new[] { "bob", "cid", "eve" }, list.GetPlayerNames());
        Assert.False(started());
        Input("click SocialButton");
        Assert.True(StartTests.RunUntil(started));
    }

    [Fact]
    public void C2_ThePlatoonJoinedAtStartFollowsTheServersEventsTheLocalInviteAndLeaveAndIsDisbanded()
    {
        const string me = "Player";
        using GameServer server = StartServer("SocialServer", "{"
            + "\"18 events\": {\"11\": {\"16\": \"p1\", \"17\": \"" + me + "\", \"7\": {\"string[]\": [\"" + me + "\", \"ann\", \"bob\"]}, \"18\": {\"int[]\": [1, 0, 0]}},"
            + " \"17\": {\"1\": \"ann\", \"3\": " + (int)auj.auk.Ready + "}, \"16\": {\"17\": \"ann\"}, \"13\": {\"1\": \"bob\"}},"
            + "\"10\": {\"16\": \"p2\", \"1\": {\"request\": 1}}, \"10 events\": {\"15\": {\"16\": \"p2\"}}, \"13\": {}}");
        MainLevel level = StartMothership();
        PlatoonController platoons = level.container.Build<PlatoonController>();
        PlatoonLayout layout = UnityEngine.Object.FindObjectOfType<PlatoonLayout>();

        Assert.True(StartTests.RunUntil(() => layout.GetLeader() == "ann" && layout.GetMembers().Length == 2));
        Assert.Equal(Sorted("ann", me), Sorted(layout.GetMembers()));
        Assert.False(layout.IsLocalLeader());
        Assert.Equal(auj.auk.Ready, InviteRegistry.currentPlatoon.FindItem("ann").ryc);

        platoons.InvitePlayer("cid");
        Assert.True(StartTests.RunUntil(() => layout.GetMembers().Contains("cid")));
        Assert.Equal(auj.auk.Invited, InviteRegistry.currentPlatoon.FindItem("cid").ryc);

        platoons.LeavePlatoon();
        Assert.True(StartTests.RunUntil(() => !InviteRegistry.currentPlatoon.IsCustom()));

        platoons.InvitePlayer("dan");
        Assert.True(StartTests.RunUntil(() => layout.GetMembers().Length == 0));
        Assert.False(InviteRegistry.currentPlatoon.IsCustom());
    }

    [Fact]
    public void C3_TheFirstChatMessageConnectsTheChatAndIsReportedUnsentTheNextAndOneTypedComeBackFromTheServerABlankOneIsNotSentAndTheServersSanctionShowsItsWindow()
    {
        const string chatServer = "1518577838";
        ChatPeer peer = FreshChatPeer();
        using GameServer server = StartServer(chatServer, "{\"50 events\": {\"3\": {\"2\": \"spam\", \"10\": " + (int)ModerationAction.Mute + ", \"9\": \"2030-01-01T00:00:00Z\"}}}");
        MainLevel level = StartMothership();
        HUDChatWidget widget = UnityEngine.Object.FindObjectOfType<HUDChatWidget>();
        ChatPresenterBase chat = level.container.Build<ChatPresenterBase>();
        bool levelKnown = false;
        level.container.Build<IPlayerLevel>().OnPlayerLevelChanged(playerLevel => levelKnown = true);
        Assert.True(StartTests.RunUntil(() => levelKnown));
        Assert.False(peer.IsConnected());

        ErrorWindow.ClearAllMessages();
        string muteTitle = StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518571825));

        chat.SendChat("hello");
        Assert.True(StartTests.RunUntil(() => ErrorWindow.currentMessage != null));
        Assert.Equal(muteTitle, ErrorWindow.currentMessage.title);
        Assert.True(StartTests.RunUntil(() => peer.IsConnected() && chat.IsConnected()));
        chat.SendChat("hello again");
        Assert.True(StartTests.RunUntil(() => chat.GetChannelMessages(null).OfType<PlayerChatMessage>().Any(message => message.GetText().Contains("hello again"))));
        Assert.Contains("hello again", widget.GetDisplayedLog());

        Input("click editText");
        widget.editText.value = "   ";
        int frame = Time.frameCount;
        EngineLoop.LoadInput(new[] { (frame + 1) + " key Return down", (frame + 2) + " key Return up", (frame + 3) + " text bye", (frame + 4) + " key Return down", (frame + 5) + " key Return up" });
        Assert.True(StartTests.RunUntil(() => chat.GetChannelMessages(null).OfType<PlayerChatMessage>().Any(message => message.GetText().Contains("bye"))));
        Assert.Equal(2, chat.GetChannelMessages(null).OfType<PlayerChatMessage>().Count());
        Assert.Contains("bye", widget.GetDisplayedLog());

        string[] log = chat.GetChannelMessages(null).Select(message => message.GetText()).ToArray();
        Assert.Contains(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518578413)), log);
        Assert.DoesNotContain(log, text => text.Contains("hello") && !text.Contains("hello again"));
    }

    [Fact]
    public void C3_TeamChatInTheBattleGoesOutOnTheMatchsChannelAndComesBackFromTheServerIntoIt()
    {
        FreshChatPeer();
        Environment.SetEnvironmentVariable(BattleServerSetting.VariableName, "127.0.0.1:" + StartTests.FreePort());
        using BattleServer battleServer = new BattleServer();
        battleServer.Start();
        using GameServer server = new GameServer();
        server.Start();
        Assert.True(Program.Load("teamdeathmatch"));
        MainSimulationTeamDeathMatchMode root = StartTests.SceneRoot<MainSimulationTeamDeathMatchMode>();
        Assert.True(StartTests.RunUntil(() => root.container.Build<ITargetRegistry>().HasLocalPlayer()));
        ChatPresenterBase chat = root.container.Build<ChatPresenterBase>();
        bool levelKnown = false;
        root.container.Build<IPlayerLevel>().OnPlayerLevelChanged(playerLevel => levelKnown = true);
        Assert.True(StartTests.RunUntil(() => levelKnown));

        chat.SendChat("gg");
        Assert.True(StartTests.RunUntil(() => chat.IsChatFocused()));
        chat.SendChat("push mid");
        Assert.True(StartTests.RunUntil(() => chat.GetChannelMessages(null).OfType<PlayerChatMessage>().Any(message => message.GetText().Contains("push mid"))));

        Assert.Equal(ChatTargetKind.Simulation, chat.GetChannelMode());
        Assert.Equal(1, chat.CountChannelsOfType(ChatChannels.ChannelType.Simulation));
        ((ICompositionRoot)root).OnContextDestroyed();
    }

    private static void InviteFriend(FriendLayout layout, string name)
    {
        Input("click _friendSearchEdit", "text " + new string('\b', layout._friendSearchEdit.value.Length) + name, "key Return down", "key Return up");
    }

    private static void InSameFrame(params string[] events)
    {
        int frame = Time.frameCount + 1;
        EngineLoop.LoadInput(events.Select(line => frame + " " + line).ToArray());
        EngineLoop.Run(2);
    }

    private static string FriendList(int count)
    {
        return "{\"custom 0[]\": [" + string.Join(", ", Enumerable.Range(0, count).Select(i => FriendBytes("f" + i, FriendStatus.Accepted, false))) + "]}";
    }

    [Fact]
    public void FriendRequestsAreCheckedBeforeSendingAndASentInviteCanBeWithdrawn()
    {
        using GameServer server = StartServer("SocialServer", "{\"4\": {\"5\": {\"custom 0[]\": [" + FriendBytes("ann", FriendStatus.Accepted, false) + "]}}, \"0\": {\"1\": {\"request\": 1}}, \"5\": {}}");
        StartMothership();
        FriendLayout layout = OpenFriendPanel();
        Assert.True(StartTests.RunUntil(() => layout._friendPlayerList.GetPlayerNames().Length == 1));

        InviteFriend(layout, "bad" + StringResolver.ResolveString(1518546456));
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_INVALID_USERNAME.ToString(), layout._friendNotFoundPanel.GetMessage());
        InviteFriend(layout, "PLAYER");
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_USER_IS_SELF.ToString(), layout._friendNotFoundPanel.GetMessage());
        InviteFriend(layout, "ann");
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_USER_ALREADY_FRIENDS.ToString(), layout._friendNotFoundPanel.GetMessage());

        InviteFriend(layout, "cid");
        Assert.True(StartTests.RunUntil(() => layout._friendPlayerList.GetPlayerNames().Contains("cid")));
        // The answers come in order: none of the refused three was sent (ann, sent, would be listed as invited, before cid).
        Assert.Equal(new[] { "cid", "ann" }, layout._friendPlayerList.GetPlayerNames());
        InviteFriend(layout, "cid");
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_INVITE_ALREADY_SENT.ToString(), layout._friendNotFoundPanel.GetMessage());

        Input("click cid" + FriendsConstants.POPUP_ITEM_CANCEL);
        Assert.True(StartTests.RunUntil(() => layout._friendPlayerList.GetPlayerNames().Length == 1));
        Assert.Equal(new[] { "ann" }, layout._friendPlayerList.GetPlayerNames());
    }

    [Fact]
    public void ARefusedOrFullFriendRequestShowsTheReason()
    {
        using GameServer server = StartServer("SocialServer", "{\"4\": {\"5\": " + FriendList(200) + "}, \"0\": {\"return\": " + (int)SocialErrorCode.STR_SOCIAL_REASON_USER_DOES_NOT_EXIST + "}, \"3\": {}}");
        StartMothership();
        FriendLayout layout = OpenFriendPanel();
        Assert.True(StartTests.RunUntil(() => layout._friendPlayerList.GetPlayerNames().Length == 200));

        InviteFriend(layout, "newcomer");
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_MAX_FRIENDS.ToString(), layout._friendNotFoundPanel.GetMessage());
        Input("click f0" + FriendsConstants.POPUP_ITEM_REMOVE);
        Assert.True(StartTests.RunUntil(() => layout._friendPlayerList.GetPlayerNames().Length == 199));
        // Had the invite been sent, the server's refusal would have come before the removal's answer.
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_MAX_FRIENDS.ToString(), layout._friendNotFoundPanel.GetMessage());

        InviteFriend(layout, "zed");
        Assert.True(StartTests.RunUntil(() => layout._friendNotFoundPanel.GetMessage() == SocialErrorCode.STR_SOCIAL_REASON_USER_DOES_NOT_EXIST.ToString()));
        Assert.Equal(199, layout._friendPlayerList.GetPlayerNames().Length);
        Assert.DoesNotContain("zed", layout._friendPlayerList.GetPlayerNames());
    }

    [Fact]
    public void PlatoonInvitesAreCheckedAndOnlyOneIsSentAtATime()
    {
        const string me = "Player";
        using GameServer server = StartServer("SocialServer", "{\"4\": {\"5\": {\"custom 0[]\": [" + string.Join(", ", new[] { me, "ann", "bob", "cid", "dan" }.Select(name => FriendBytes(name, FriendStatus.Accepted, true))) + "]}},"
            + "\"18\": {\"16\": \"p1\", \"17\": \"" + me + "\", \"7\": {\"string[]\": [\"" + me + "\", \"ann\"]}, \"18\": {\"int[]\": [1, 1]}},"
            + "\"10\": {\"16\": \"p1\", \"1\": {\"request\": 1}}}");
        StartMothership();
        FriendLayout friends = OpenFriendPanel();
        PlatoonLayout layout = UnityEngine.Object.FindObjectOfType<PlatoonLayout>();
        Assert.True(StartTests.RunUntil(() => friends._friendPlayerList.GetPlayerNames().Length == 5 && layout.GetMembers().Length == 2));

        Input("click " + me + FriendsConstants.POPUP_ITEM_INVITE);
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_USER_IS_SELF.ToString(), layout.GetLastError());
        Input("click ann" + FriendsConstants.POPUP_ITEM_INVITE);
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_ALREADY_INVITED.ToString(), layout.GetLastError());

        InSameFrame("click bob" + FriendsConstants.POPUP_ITEM_INVITE, "click cid" + FriendsConstants.POPUP_ITEM_INVITE);
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_WAITING_FOR_INVITE_RESPONSE.ToString(), layout.GetLastError());
        Assert.True(StartTests.RunUntil(() => layout.GetMembers().Contains("bob")));

        // A sent invite would leave the second click waiting for its answer.
        InSameFrame("click dan" + FriendsConstants.POPUP_ITEM_INVITE, "click dan" + FriendsConstants.POPUP_ITEM_INVITE);
        Assert.Equal(SocialErrorCode.STR_SOCIAL_REASON_PLATOON_IS_FULL.ToString(), layout.GetLastError());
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
