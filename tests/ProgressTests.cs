using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Mothership;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.SignalChain;
using UnityEngine;
using Xunit;

public class ProgressTests : IDisposable
{
    private readonly List<string> _responseFiles = new List<string>();

    public ProgressTests()
    {
        Restart();
    }

    private static void Restart()
    {
        EngineLoop.Reset();
        GameCache.levelUps = null;
        GameCache.aimState = null;
        GameCache.syncRequest = null;
        GameCache.sceneData = null;
        GameCache.cachedValueC = null;
    }

    public void Dispose()
    {
        Restart();
        foreach (string file in _responseFiles)
        {
            File.Delete(file);
        }
        Directory.SetCurrentDirectory(_directory);
    }

    private readonly string _directory = Directory.GetCurrentDirectory();

    private GameServer Serve(params string[] operationsAndAnswers)
    {
        string path = NetworkTests.Responses(table =>
        {
            for (int i = 0; i + 1 < operationsAndAnswers.Length; i += 2)
            {
                table[operationsAndAnswers[i]] = JsonNode.Parse(operationsAndAnswers[i + 1]);
            }
        });
        _responseFiles.Add(path);
        GameServer server = new GameServer(null, path);
        server.Start();
        return server;
    }

    private static TRoot Start<TRoot>(string scene) where TRoot : class, ICompositionRoot, new()
    {
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        Assert.True(Program.Load(scene));
        return StartTests.SceneRoot<TRoot>();
    }

    private static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 900 && !done(); frame++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
    }

    private static UISlider StartMothershipWithLevelHud(out MainLevel level, out LevelUpMothershipWidget widget, out UILabel levelLabel)
    {
        level = Start<MainLevel>("mothership");
        levelLabel = UnityEngine.Object.FindObjectOfType<HUDPlayerLevelUpdater>().playerLevelValueLabel;
        widget = UnityEngine.Object.FindObjectOfType<LevelUpMothershipWidget>();
        return UnityEngine.Object.FindObjectOfType<HUDPlayerLevelProgress>().playerLevelProgressBar;
    }

    [Fact]
    public void P1_TheStartUpLevelUpAnswerRaisesTheLevelFillsTheHudAndShowsTheLevelUpScreen()
    {
        using GameServer server = Serve("82", "{\"1\": 0}", "70", "{\"80\": true, \"81\": 1, \"82\": 100, \"83\": 1000}");
        MainLevel level;
        LevelUpMothershipWidget widget;
        UILabel levelLabel;
        UISlider progress = StartMothershipWithLevelHud(out level, out widget, out levelLabel);
        GameStateStore screens = level.container.Build<GameStateStore>();

        RunUntil(() => screens.GetCurrentScreen() == GuiScreens.LevelUpScreen);
        EngineLoop.Run(5);

        Assert.Equal(GuiScreens.LevelUpScreen, screens.GetCurrentScreen());
        Assert.True(widget.IsActive());
        Assert.Equal("1", widget.levelNumberLabel.text);
        Assert.Equal(1u, level.container.Build<IPlayerLevel>().GetPlayerLevel());
        Assert.Equal("1", levelLabel.text);
        Assert.Equal(0.5f, progress.value, 3);

        EngineLoop.Run(150);
        int frame = Time.frameCount;
        EngineLoop.LoadInput(new[] { (frame + 1) + " click editText", (frame + 3) + " text gg", (frame + 4) + " key Return down", (frame + 5) + " key Return up" });
        RunUntil(() => !widget.IsActive());
        Assert.False(widget.IsActive());
        RunUntil(() => screens.GetCurrentScreen() != GuiScreens.LevelUpScreen);
        Assert.Equal(GuiScreens.BuildMode, screens.GetCurrentScreen());
    }

    [Fact]
    public void AtTheTopLevelTheHudProgressIsFullAndWithoutALevelUpNoScreenOpens()
    {
        using (GameServer server = Serve("70", "{\"80\": true, \"81\": 2, \"82\": 100, \"83\": 5000}"))
        {
            MainLevel level;
            LevelUpMothershipWidget widget;
            UILabel levelLabel;
            UISlider progress = StartMothershipWithLevelHud(out level, out widget, out levelLabel);
            RunUntil(() => level.container.Build<GameStateStore>().GetCurrentScreen() == GuiScreens.LevelUpScreen);

            Assert.Equal("2", levelLabel.text);
            Assert.Equal(1f, progress.value, 3);
        }
        Restart();
        using (GameServer server = Serve("70", "{\"80\": false}"))
        {
            MainLevel level;
            LevelUpMothershipWidget widget;
            UILabel levelLabel;
            StartMothershipWithLevelHud(out level, out widget, out levelLabel);
            LevelUpScreenController levelUp = level.container.Build<LevelUpScreenController>();
            RunUntil(() => levelUp.IsEnabled());
            EngineLoop.Run(30);

            Assert.True(levelUp.IsEnabled());
            Assert.False(widget.IsActive());
            Assert.NotEqual(GuiScreens.LevelUpScreen, level.container.Build<GameStateStore>().GetCurrentScreen());
            Assert.Equal("1", levelLabel.text);
        }
    }

    private static LeagueScreen LeagueSceneObject()
    {
        return UnityEngine.Object.FindObjectOfType<UnityContext>().transform.Find("LeagueScreen").GetComponent<LeagueScreen>();
    }

    [Fact]
    public void P2_TheStartUpShowsTheLeagueAndStarsFromTheServerOnTheLeagueScreen()
    {
        using GameServer server = Serve("58", "{\"66\": {\"Hashtable\": {\"1518564103\": 2, \"1518563572\": 2, \"1518563576\": true, \"1518563542\": 0}}}");
        MainLevel level = Start<MainLevel>("mothership");
        LeagueScreen screen = LeagueSceneObject();
        LeagueScreenComponent league = level.container.Build<LeagueScreenComponent>();

        RunUntil(() => league.IsReady());

        Assert.True(screen.leagues[2].activeSelf);
        Assert.False(screen.leagues[1].activeSelf);
        Assert.True(screen.stars[1].activeSelf);
        Assert.False(screen.stars[2].activeSelf);
        Assert.True(screen.panelStars.activeSelf);
        Assert.False(screen.panelWarningMessage.activeSelf);
    }

    [Fact]
    public void LeagueScreenWarnsAPlayerWithoutRankedGamesAndAFailedAnswerStillLetsTheStartUpGoOn()
    {
        using (GameServer server = Serve())
        {
            MainLevel level = Start<MainLevel>("mothership");
            LeagueScreen screen = LeagueSceneObject();
            LeagueScreenComponent league = level.container.Build<LeagueScreenComponent>();
            RunUntil(() => league.IsReady());

            Assert.True(screen.panelWarningMessage.activeSelf);
            Assert.False(screen.panelStars.activeSelf);
            Assert.False(screen.stars[0].activeSelf);
        }
        Restart();
        using (GameServer server = Serve("58", "{}"))
        {
            MainLevel level = Start<MainLevel>("mothership");
            LeagueScreen screen = LeagueSceneObject();
            LeagueScreenComponent league = level.container.Build<LeagueScreenComponent>();
            RunUntil(() => league.IsReady());

            Assert.True(league.IsReady());
            Assert.True(screen.panelStars.activeSelf);
            Assert.True(screen.leagues[0].activeSelf);
        }
    }

    private static void Click(params string[] names)
    {
        int frame = Time.frameCount;
        List<string> clicks = new List<string>();
        foreach (string name in names)
        {
            clicks.Add((++frame) + " click " + name);
        }
        EngineLoop.LoadInput(clicks);
        EngineLoop.Run(names.Length + 1);
    }

    [Fact]
    public void P3_ThePlayerOpensTheAvatarPanelPicksAPresetAndConfirmsIt()
    {
        using GameServer server = Serve();
        Start<MainLevel>("mothership");
        PresetAvatarMap presets = (PresetAvatarMap)Resources.Load(StringResolver.ResolveString(1518580663));
        AvatarViewLocalPlayer avatar = UnityEngine.Object.FindObjectOfType<AvatarViewLocalPlayer>();
        AvatarSelectionView panel = avatar.transform.parent.Find("AvatarSelectionView").GetComponent<AvatarSelectionView>();

        RunUntil(() => avatar.Texture.mainTexture != null);
        Assert.Same(presets.Avatars[0].Texture, avatar.Texture.mainTexture);
        Assert.False(panel.gameObject.activeSelf);

        Click("AvatarButton");
        RunUntil(() => panel.gameObject.activeSelf);
        Assert.True(panel.gameObject.activeSelf);

        Click("AvatarPreset1");
        Assert.True(panel.PresetAvatarGameObjects[1].transform.Find(StringResolver.ResolveString(1518538735)).gameObject.activeSelf);
        Assert.False(panel.PresetAvatarGameObjects[0].transform.Find(StringResolver.ResolveString(1518538735)).gameObject.activeSelf);

        Click("AvatarConfirmButton");
        RunUntil(() => avatar.Texture.mainTexture == presets.Avatars[1].Texture);

        Assert.Same(presets.Avatars[1].Texture, avatar.Texture.mainTexture);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(1, GameCache.aimState.Value.TargetId);
    }

    private static AvatarSelectionView StartInAFolderAndOpenTheAvatarPanel(GameServer server, out AvatarViewLocalPlayer avatar)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Texture2D image = new Texture2D(300, 200, TextureFormat.ARGB32, false);
        File.WriteAllBytes(Path.Combine(folder, "avatar.png"), image.EncodeToPNG());
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "no image");
        Directory.SetCurrentDirectory(folder);
        Start<MainLevel>("mothership");
        avatar = UnityEngine.Object.FindObjectOfType<AvatarViewLocalPlayer>();
        AvatarSelectionView panel = avatar.transform.parent.Find("AvatarSelectionView").GetComponent<AvatarSelectionView>();
        AvatarViewLocalPlayer shown = avatar;
        RunUntil(() => shown.Texture.mainTexture != null);
        Click("AvatarButton");
        RunUntil(() => panel.gameObject.activeSelf);
        return panel;
    }

    private GameServer ServeWithPremium()
    {
        return Serve("15", "{\"8\": 30, \"13\": 0, \"14\": 0, \"15\": 0}");
    }

    [Fact]
    public void P3_APremiumPlayerUploadsAnImageSeesItAsTheCustomAvatarAndConfirmsIt()
    {
        using GameServer server = ServeWithPremium();
        AvatarViewLocalPlayer avatar;
        AvatarSelectionView panel = StartInAFolderAndOpenTheAvatarPanel(server, out avatar);
        Assert.True(panel.UploadButtonGameObject.activeSelf);
        Assert.False(panel.BuyPremiumButtonGameObject.activeSelf);
        Assert.False(panel.CustomAvatarGameObjectHasUploaded.activeSelf);

        Click("UploadButtonGameObject", "avatar.png");
        Assert.True(panel.CustomAvatarGameObjectHasUploaded.activeSelf);
        Texture custom = panel.CustomAvatarGameObjectHasUploaded.GetComponentInChildren<UITexture>().mainTexture;
        Assert.Equal(100, custom.width);

        EngineLoop.Run(30);
        Click("AvatarConfirmButton");
        RunUntil(() => GameCache.aimState != null && GameCache.aimState.Value.HasTarget);

        Assert.NotNull(GameCache.syncRequest.wfd);
        Assert.True(GameCache.aimState.Value.HasTarget);
        Assert.Equal(100, avatar.Texture.mainTexture.width);
        Assert.NotSame(PresetTexture(0), avatar.Texture.mainTexture);
        Assert.False(panel.gameObject.activeSelf);
    }

    private static Texture2D PresetTexture(int index)
    {
        return ((PresetAvatarMap)Resources.Load(StringResolver.ResolveString(1518580663))).Avatars[index].Texture;
    }

    [Fact]
    public void WithoutPremiumOnlyTheBuyPremiumButtonShowsAndTheStoreRefuses()
    {
        using GameServer server = Serve();
        AvatarViewLocalPlayer avatar;
        AvatarSelectionView panel = StartInAFolderAndOpenTheAvatarPanel(server, out avatar);
        ErrorWindow.ClearAllMessages();

        Assert.True(panel.BuyPremiumButtonGameObject.activeSelf);
        Assert.False(panel.UploadButtonGameObject.activeSelf);
        Assert.False(panel.CustomAvatarGameObjectNotUploadedHasPremium.activeSelf);
        Click("BuyPremiumButtonGameObject");
        Assert.NotNull(ErrorWindow.currentMessage);
    }

    [Fact]
    public void AFileThatIsNoImageEndsInTheCodesErrorAndLeavingTheBrowserPicksNothing()
    {
        using GameServer server = ServeWithPremium();
        AvatarViewLocalPlayer avatar;
        AvatarSelectionView panel = StartInAFolderAndOpenTheAvatarPanel(server, out avatar);
        List<string> errors = new List<string>();
        Application.LogCallback record = (message, stackTrace, type) => errors.Add(message);
        Application.logMessageReceivedThreaded += record;

        Click("CustomAvatarGameObjectNotUploadedHasPremium", "notes.txt");
        EngineLoop.Run(30);
        Click("UploadButtonGameObject", "FileBrowserClose");
        Application.logMessageReceivedThreaded -= record;

        Assert.Single(errors, message => message.Contains(StringResolver.ResolveString(1518538593)));
        Assert.False(panel.CustomAvatarGameObjectHasUploaded.activeSelf);
        Assert.Null(GameObject.Find("FileBrowserWindow"));
    }

    [Fact]
    public void P4_TheBattleServersGameWonEventSetsTheVictoryAndShowsTheBattleStats()
    {
        using BattleServer battleServer = StartTests.StartBattleServer("{\"connect\": [{\"event\": 47, \"data\": [{\"byte\": 1}]}]}");
        using GameServer server = Serve();
        MainSimulationTeamDeathMatchMode battle = Start<MainSimulationTeamDeathMatchMode>("teamdeathmatch");
        RunUntil(() => battle.container.Build<GameStateService>().GetResultCode() >= 0);
        EngineLoop.Run(3);

        Assert.Equal((int)Simulation.GameStateResult.Won, battle.container.Build<GameStateService>().GetResultCode());
        Assert.Equal(GuiScreens.BattleStatsScreen, ((GuiScreenManager)battle.container.Build<IGuiNavigator>()).GetCurrentScreen());
    }

    [Fact]
    public void P4_TheBattleServersGameLostEventSetsTheDefeatSendsTheStatsAndNamesTheWinnerOnTheDefeatLabel()
    {
        using BattleServer battleServer = StartTests.StartBattleServer("{\"connect\": [{\"event\": 27, \"data\": [0, 0, \"Player\"]}, {\"event\": 28, \"data\": [1, 1, \"Rival\"]}, {\"event\": 48, \"data\": [{\"byte\": 1}]}]}");
        using GameServer server = Serve();
        MainSimulationTeamDeathMatchMode battle = Start<MainSimulationTeamDeathMatchMode>("teamdeathmatch");
        ClientCache.isReady = true;
        RunUntil(() => battle.container.Build<GameStateService>().GetResultCode() >= 0);
        EngineLoop.Run(3);

        Assert.Equal((int)Simulation.GameStateResult.Lost, battle.container.Build<GameStateService>().GetResultCode());
        Assert.False(ClientCache.isReady);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<VictoryLabelSetter>(), setter => setter.label.text == string.Format(StringResolver.ResolveString(1518504826), "Rival"));
    }
}
