using System.Collections.Generic;
using ExitGames.Client.Photon;
using Mothership;
using Svelto.IoC;
using UnityEngine;
using Xunit;

public class ProgressTests : System.IDisposable
{
    public ProgressTests()
    {
        EngineLoop.Reset();
        Authentication.User.Logout();
        SocialTests.ClearRequests();
        GameCache.levelUps = null;
        GameCache.cachedValueC = null;
        GameCache.aimState = null;
    }

    public void Dispose()
    {
        SocialTests.ClearRequests();
        GameCache.levelUps = null;
        GameCache.cachedValueC = null;
        GameCache.aimState = null;
        GameCache.syncRequest = null;
    }

    private static List<OperationRequest> ServeGame(Dictionary<byte, Dictionary<byte, object>> answers)
    {
        return SocialTests.Serve(PhotonRequestQueue.GetInstance().GetDispatcher(), request => answers.ContainsKey(request.OperationCode) ? answers[request.OperationCode] : new Dictionary<byte, object>());
    }

    private static Hashtable Level(uint minimumPoints)
    {
        return new Hashtable { { StringResolver.ResolveString(1518566904), minimumPoints } };
    }

    private static HUDPlayerLevelProgress StartLevels(MainLevel level, out IPlayerLevelAdvancementController advancement)
    {
        advancement = level.container.Build<IPlayerLevelAdvancementController>();
        ServeGame(new Dictionary<byte, Dictionary<byte, object>>
        {
            { (byte)Services.Web.Photon.WebServicesOperationCode.LoadPlayerLevel, new Dictionary<byte, object> { { 1, 0 } } },
            { 3, new Dictionary<byte, object> { { 1, new Dictionary<string, Hashtable> { { "0", Level(0) }, { "1", Level(100) }, { "2", Level(300) } } } } }
        });
        GameObject hud = new GameObject("hud");
        HUDPlayerLevelProgress progress = hud.AddComponent<HUDPlayerLevelProgress>();
        progress.playerLevelProgressBar = hud.AddComponent<UISlider>();
        level.container.Inject(progress);
        EngineLoop.Run(1);
        return progress;
    }

    [Fact]
    public void P1_EarnedRpRaisesTheLevelAndTheHudProgress()
    {
        MainLevel level = new MainLevel();
        IPlayerLevelAdvancementController advancement;
        HUDPlayerLevelProgress progress = StartLevels(level, out advancement);

        level.container.Build<ITotalRPEarned>().UpdateTotalRPEarned(50);
        Assert.Equal(0.5f, progress.playerLevelProgressBar.value, 3);

        advancement.UpdatePlayerXP(100);

        Assert.Equal(1u, level.container.Build<IPlayerLevel>().GetPlayerLevel());
        Assert.Equal(0.25f, progress.playerLevelProgressBar.value, 3);
    }

    [Fact]
    public void LevelProgressIsFullAtTheTopLevelAndTheLevelNeverPassesTheTable()
    {
        MainLevel level = new MainLevel();
        IPlayerLevelAdvancementController advancement;
        HUDPlayerLevelProgress progress = StartLevels(level, out advancement);
        level.container.Build<ITotalRPEarned>().UpdateTotalRPEarned(0);
        Assert.Equal(0f, progress.playerLevelProgressBar.value, 3);

        advancement.UpdatePlayerXP(5000);

        Assert.Equal(2u, level.container.Build<IPlayerLevel>().GetPlayerLevel());
        Assert.Equal(1f, progress.playerLevelProgressBar.value, 3);
    }

    [Fact]
    public void P1_ALevelUpFromTheServerRaisesTheLevelAndReportsIt()
    {
        MainLevel level = new MainLevel();
        IPlayerLevelAdvancementController advancement;
        StartLevels(level, out advancement);
        LevelUpScreenController levelUp = level.container.Build<LevelUpScreenController>();
        GameObject holder = new GameObject("LevelUpWidget");
        holder.AddComponent<Animation>();
        LevelUpMothershipWidget widget = holder.AddComponent<LevelUpMothershipWidget>();
        widget.levelNumberLabel = holder.AddComponent<UILabel>();
        widget.cpuLabel = new GameObject("cpu").AddComponent<UILabel>();
        GameObject cube = new GameObject("cube");
        cube.transform.SetParent(holder.transform);
        cube.AddComponent<LevelUpMothershipCubeAnimation>();
        level.container.Inject(widget);
        EngineLoop.Run(1);

        levelUp.RequestLevelUpData();
        ServeGame(new Dictionary<byte, Dictionary<byte, object>> { { 70, new Dictionary<byte, object> { { 80, true }, { 81, 2 }, { 82, 1 }, { 83, 350 } } } });

        Assert.True(levelUp.IsEnabled());
        Assert.Equal(2u, level.container.Build<IPlayerLevel>().GetPlayerLevel());
        Assert.Contains(ServeGame(new Dictionary<byte, Dictionary<byte, object>>()), request => request.OperationCode == 13);
    }

    private static Hashtable LeagueAnswer(int league, int stars, bool hasPlayed)
    {
        return new Hashtable { { StringResolver.ResolveString(1518564103), league }, { StringResolver.ResolveString(1518563572), stars }, { StringResolver.ResolveString(1518563576), hasPlayed }, { StringResolver.ResolveString(1518563542), 0 } };
    }

    private static LeagueScreen BuildLeagueScreen(MainLevel level)
    {
        LeagueScreen screen = new GameObject("LeagueScreen").AddComponent<LeagueScreen>();
        screen.panelStars = new GameObject("stars");
        screen.panelLeague = new GameObject("league");
        screen.panelWarningMessage = new GameObject("warning");
        screen.stars = new[] { new GameObject("s0"), new GameObject("s1"), new GameObject("s2") };
        screen.leagues = new[] { new GameObject("l0"), new GameObject("l1"), new GameObject("l2"), new GameObject("l3") };
        level.container.Inject(screen);
        return screen;
    }

    [Fact]
    public void P2_LeagueScreenShowsTheLeagueAndStarsFromTheServer()
    {
        MainLevel level = new MainLevel();
        LeagueScreenComponent league = level.container.Build<LeagueScreenComponent>();
        LeagueScreen screen = BuildLeagueScreen(level);

        SocialTests.ClearRequests();
        league.RequestLeagueData();
        List<OperationRequest> sent = ServeGame(new Dictionary<byte, Dictionary<byte, object>> { { 58, new Dictionary<byte, object> { { 66, LeagueAnswer(2, 2, true) } } } });

        Assert.Single(sent);
        Assert.True(league.IsReady());
        Assert.True(screen.leagues[2].activeSelf);
        Assert.False(screen.leagues[1].activeSelf);
        Assert.True(screen.stars[1].activeSelf);
        Assert.False(screen.stars[2].activeSelf);
        Assert.False(screen.panelWarningMessage.activeSelf);
    }

    [Fact]
    public void LeagueScreenWarnsAPlayerWithoutRankedGamesAndIsReadyAfterAFailedRequest()
    {
        MainLevel level = new MainLevel();
        LeagueScreenComponent league = level.container.Build<LeagueScreenComponent>();
        LeagueScreen screen = BuildLeagueScreen(level);

        SocialTests.ClearRequests();
        league.RequestLeagueData();
        SocialTests.Serve(PhotonRequestQueue.GetInstance().GetDispatcher(), request => new Dictionary<byte, object>(), 125);
        Assert.True(league.IsReady());
        Assert.True(screen.panelStars.activeSelf);

        league.RequestLeagueData();
        ServeGame(new Dictionary<byte, Dictionary<byte, object>> { { 58, new Dictionary<byte, object> { { 66, LeagueAnswer(0, 0, false) } } } });
        Assert.True(screen.panelWarningMessage.activeSelf);
        Assert.False(screen.panelStars.activeSelf);
        Assert.False(screen.stars[0].activeSelf);
    }

    [Fact]
    public void P3_TheSelectedCustomAvatarIsLoadedAndShown()
    {
        MainLevel level = new MainLevel();
        AvatarSelectionPresenter avatars = level.container.Build<AvatarSelectionPresenter>();
        AvatarViewLocalPlayer view = new GameObject("avatar").AddComponent<AvatarViewLocalPlayer>();
        view.Texture = view.gameObject.AddComponent<UITexture>();
        byte[] picture = new Texture2D(4, 2, TextureFormat.ARGB32, false).EncodeToPNG();

        avatars.Show(view);
        Assert.False(view.gameObject.activeSelf);
        ServeGame(new Dictionary<byte, Dictionary<byte, object>>
        {
            { 110, new Dictionary<byte, object> { { 129, 0 }, { 130, true }, { 131, picture }, { 132, 0 } } }
        });

        Assert.True(view.gameObject.activeSelf);
        Assert.Equal(4, view.Texture.mainTexture.width);
        Assert.True(GameCache.aimState.Value.HasTarget);
    }

    [Fact]
    public void P4_VictorySetsTheResultFlagsTheStatsAndShowsTheVictoryLabel()
    {
        IContainer container = new Svelto.IoC.Extensions.Context.ContextContainer(new Svelto.Context.ContextNotifier());
        Svelto.Context.Legacy.GameObjectFactory factory = new Svelto.Context.Legacy.GameObjectFactory(new Injector(container));
        GameObject prefab = new GameObject("victory");
        prefab.AddComponent<VictoryLabelSetter>().label = prefab.AddComponent<UILabel>();
        prefab.AddComponent<Animation>();
        factory.RegisterPrefab(prefab, StringResolver.ResolveString(1518504835));
        container.Bind<Svelto.Factories.IGameObjectFactory>().AsSingle(factory);
        container.Bind<CommandBuilder>().AsSingle<Svelto.IoC.CommandFactory>();
        container.Bind<IGuiNavigator>().AsSingle<GuiScreenManager>();
        container.Bind<IDispatchWorldSwitching>().AsSingle<GameModeProvider>();
        container.Bind<ICursorMode>().AsSingle<CursorModeController>();
        container.BindSelf<BoolSignal>();
        container.BindSelf<GameStateService>();
        container.BindSelf<IMatchState>();
        container.BindSelf<AimPointTicker>();
        container.BindSelf<MachineSpawner>();
        container.BindSelf<ITargetRegistry>();
        container.BindSelf<PlacementRules>();
        container.Bind<Svelto.ServiceLayer.IServiceRequestFactory>().AsSingle<ServiceRequestFactory2>();
        container.Bind<NetworkEventSender>().AsSingle<NetworkEventBridge>();

        ClientCache.isReady = false;
        container.Build<CommandBuilder>().Build<VictoryCommand>().Execute();
        EngineLoop.Run(2);

        GameStateService state = container.Build<GameStateService>();
        Assert.Equal((int)Simulation.GameStateResult.Won, state.ryn());
        Assert.True(ClientCache.isReady);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<VictoryLabelSetter>(), setter => setter.label.text == StringResolver.ResolveString(1518504797));
    }

    private sealed class Injector : Svelto.Context.Legacy.IUnityContextHierarchyChangedListener
    {
        private readonly IContainer _container;

        public Injector(IContainer container)
        {
            _container = container;
        }

        public void OnMonobehaviourAdded(MonoBehaviour component)
        {
            _container.Inject(component);
        }

        public void OnMonobehaviourRemoved(MonoBehaviour component)
        {
        }
    }
}
