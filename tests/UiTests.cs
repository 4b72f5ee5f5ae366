using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

public class UiTests
{
    public UiTests()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void U1_AnErrorPopupOpensTheInfoDialogAndClosingItReturnsToTheBaseScreen()
    {
        IContainer container = MothershipScreens();
        container.BindSelf<ReplaceErrorPopup>();
        GuiScreenManager screens = (GuiScreenManager)container.Build<GameStateStore>();
        GenericErrorDialogue dialog = Dialog(container.Build<InfoDialogPresenter>());
        TopBarGuiScreen topBar = container.Build<TopBarGuiScreen>();
        FrameTicker ticker = new FrameTicker();
        ReplaceErrorPopup popup = container.Build<ReplaceErrorPopup>();
        ticker.Add(popup);
        bool? skipped = null;

        popup.Activate();
        popup.Show(3, skip => skipped = skip);
        EngineLoop.Run(2);

        Assert.Equal(GuiScreens.Info, screens.GetCurrentScreen());
        Assert.True(dialog.isOpen);
        Assert.False(topBar.IsActive());
        Assert.Equal(ShortCutMode.NoKeyboardInputAllowed, screens.GetShortCutMode());
        dialog.OnButtonClicked();
        Assert.True(skipped);
        screens.HideCurrentScreen();
        Assert.False(dialog.isOpen);
        Assert.Equal(GuiScreens.PlayerHUD, screens.GetCurrentScreen());
        Assert.True(screens.IsAtBaseScreen());
        Assert.Equal(ShortCutMode.AllShortCuts, screens.GetShortCutMode());
    }

    [Fact]
    public void U1_AScreenThatRefusesToOpenIsRejectedAndTheCurrentScreenStays()
    {
        IContainer container = MothershipScreens();
        GuiScreenManager screens = (GuiScreenManager)container.Build<GameStateStore>();
        GenericErrorDialogue dialog = Dialog(container.Build<InfoDialogPresenter>());
        List<GuiScreens> rejected = new List<GuiScreens>();
        screens.ScreenRequestRejected += rejected.Add;

        screens.ShowScreen(GuiScreens.Info);

        Assert.Equal(new[] { GuiScreens.Info }, rejected);
        Assert.False(dialog.isOpen);
        Assert.Equal(GuiScreens.PlayerHUD, screens.GetCurrentScreen());
    }

    [Fact]
    public void U2_ThePauseMenuOpensInBattleAndTheVolumesAreKept()
    {
        IContainer container = BattleScreens();
        PauseMenuWidgetSimulation widget = container.Inject(new GameObject("pauseMenu").AddComponent<PauseMenuWidgetSimulation>());
        widget.gameObject.SetActive(false);
        StartBattleWithLocalPlayer(container, 5);
        GuiScreenManager screens = (GuiScreenManager)container.Build<IGuiNavigator>();

        screens.ShowScreen(GuiScreens.PauseMenu);
        Assert.Equal(GuiScreens.PauseMenu, screens.GetCurrentScreen());
        Assert.True(widget.IsActive());
        Assert.Equal(ShortCutMode.OnlyEsc, screens.GetShortCutMode());
        widget.OnButtonClicked(ButtonType.Cancel);
        Assert.False(widget.IsActive());

        AudioSettings audio = container.Build<AudioSettings>();
        List<float> masters = new List<float>();
        audio.AddListener((master, music, effects) => masters.Add(master));
        audio.SetMasterVolume(0.3f);
        audio.SetMusicVolume(0.6f);
        audio.Save();
        AudioSettings reloaded = BattleScreens().Build<AudioSettings>();
        Assert.Equal(new[] { 0.3f, 0.3f }, masters);
        Assert.True(reloaded.HasStoredValues());
        Assert.Equal(0.3f, reloaded.GetMasterVolume());
        Assert.Equal(0.6f, reloaded.GetMusicVolume());
    }

    [Fact]
    public void U2_PauseIsDeniedToADeadPlayerAndEscapeCannotBeRemapped()
    {
        IContainer container = BattleScreens();
        PauseMenuWidgetSimulation widget = container.Inject(new GameObject("pauseMenu").AddComponent<PauseMenuWidgetSimulation>());
        widget.gameObject.SetActive(false);
        StartBattleWithLocalPlayer(container, 5);
        container.Build<PlacementRules>().Remove(TargetType.Player, 5);
        GuiScreenManager screens = (GuiScreenManager)container.Build<IGuiNavigator>();
        List<GuiScreens> rejected = new List<GuiScreens>();
        screens.ScreenRequestRejected += rejected.Add;

        screens.ShowScreen(GuiScreens.PauseMenu);

        Assert.False(widget.IsActive());
        Assert.Equal(new[] { GuiScreens.PauseMenu }, rejected);

        InputRemapPollerRewired poller = new InputRemapPollerRewired(Rewired.ControllerType.Keyboard);
        List<bool> polls = new List<bool>();
        EngineLoop.LoadInput(new[] { "1 key Escape down", "2 key Escape up", "3 key K down" });
        for (int frame = 0; frame < 4; frame++)
        {
            EngineLoop.Frame();
            polls.Add(poller.PollControllerForAssignment());
        }
        Assert.Equal(new[] { false, false, true, false }, polls);
        Assert.True(poller.GetAssignmentInfo().success);
    }

    [Fact]
    public void U3_KeyboardAxesReachTheCharacterInputAndTheCameraAngleFollowsTheBody()
    {
        IContainer container = BattleScreens();
        container.Bind<ICharacterInputEmitter>().AsSingle<CharacterInputHandler>();
        FrameTicker ticker = new FrameTicker();
        Svelto.ES.Legacy.EnginesRoot enginesRoot = new Svelto.ES.Legacy.EnginesRoot();
        InputEngine inputEngine = new InputEngine(null, new IInputPlugin[] { new KeyboardInput(container.Build<ICursorMode>()), new TouchInput(), new GamepadInput(), new MouseInput() });
        enginesRoot.AddEngine(inputEngine);
        ticker.Add(inputEngine);
        ICharacterInputEmitter emitter = container.Build<ICharacterInputEmitter>();
        enginesRoot.AddComponent(emitter);
        List<float> vertical = new List<float>();
        emitter.AddCharacterInputListener(data => vertical.Add(data[CharacterInputAxis.VERTICAL]));

        EngineLoop.LoadInput(new[] { "2 axis VERTICAL 1", "4 axis VERTICAL 0" });
        EngineLoop.Run(4);

        Assert.Equal(new[] { 0f, 1f, 1f, 0f }, vertical);

        container.BindSelf<CameraAngleTracker>();
        CameraAngleTracker tracker = container.Build<CameraAngleTracker>();
        GameObject body = new GameObject("body");
        container.Build<ITargetRegistry>().RegisterTarget(TargetType.Player, 5, 0);
        container.Build<ITargetRegistry>().SetLocalPlayerId(5);
        container.Build<TargetRigidbodyRegistry>().SetRigidbody(TargetType.Player, 5, body.AddComponent<Rigidbody>());
        GameObject camera = new GameObject("camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
        tracker.SetControlType(ControlType.CameraControl);
        container.Build<CubeEventsRegistry>().pvu(new CubeChangedData(5, "pilot", 0, true, null, false));
        ((IPhysicallyTickable)tracker).PhysicsTick(0.02f);

        Assert.True(tracker.IsCameraControlActive());
        Assert.Equal(-30f, tracker.GetRelativeYaw(), 1);
        Assert.True(tracker.IsYawBeyond(20f));
        Assert.False(tracker.IsYawBeyond(40f));
    }

    [Fact]
    public void U3_KeyboardInputIsIgnoredWhileKeysAreTakenByTyping()
    {
        IContainer container = BattleScreens();
        container.Bind<ICharacterInputEmitter>().AsSingle<CharacterInputHandler>();
        FrameTicker ticker = new FrameTicker();
        Svelto.ES.Legacy.EnginesRoot enginesRoot = new Svelto.ES.Legacy.EnginesRoot();
        InputEngine inputEngine = new InputEngine(null, new IInputPlugin[] { new KeyboardInput(container.Build<ICursorMode>()) });
        enginesRoot.AddEngine(inputEngine);
        ticker.Add(inputEngine);
        ICharacterInputEmitter emitter = container.Build<ICharacterInputEmitter>();
        enginesRoot.AddComponent(emitter);
        List<float> vertical = new List<float>();
        emitter.AddCharacterInputListener(data => vertical.Add(data[CharacterInputAxis.VERTICAL]));

        container.Build<ICursorMode>().PushNoKeyInputMode();
        EngineLoop.LoadInput(new[] { "1 axis VERTICAL 1" });
        EngineLoop.Run(2);
        container.Build<ICursorMode>().PushFreeMode();
        EngineLoop.Run(1);

        Assert.Equal(new[] { 0f, 0f, 1f }, vertical);
    }

    [Fact]
    public void U4_AHintShowsAfterItsEventAndIsNotShownAgainOnceCompleted()
    {
        IContainer container = MothershipScreens();
        HintController hints = Hints(container);
        hints.DispatchActionOccured(HintType.EnterBuildMode);
        EngineLoop.Run(2);

        Assert.True(hints.HintWidget.ShowingHint);
        Assert.Equal("place a cube", hints.HintWidget.hintLabel.text);
        hints.DispatchActionOccured(HintType.PlaceAnyCube);
        Assert.False(hints.HintWidget.ShowingHint);
        Assert.False(hints.HasAvailableHint(HintType.PlaceAnyCube));

        HintController reloaded = Hints(MothershipScreens());
        Assert.False(reloaded.HasAvailableHint(HintType.PlaceAnyCube));
        reloaded.DispatchActionOccured(HintType.EnterBuildMode);
        EngineLoop.Run(2);
        Assert.False(reloaded.HintWidget.ShowingHint);
    }

    [Fact]
    public void U4_HintsWaitWhileAnotherScreenIsOpenAndPauseOnTheirPauseEvent()
    {
        IContainer container = MothershipScreens();
        GuiScreenManager screens = (GuiScreenManager)container.Build<GameStateStore>();
        HintController hints = Hints(container);
        Dialog(container.Build<InfoDialogPresenter>()).gameObject.SetActive(false);
        container.Build<InfoDialogPresenter>().ShowError(new GenericErrorData("title", "body", "ok"));

        hints.DispatchActionOccured(HintType.EnterBuildMode);
        EngineLoop.Run(2);
        Assert.False(hints.HintWidget.ShowingHint);

        screens.HideCurrentScreen();
        EngineLoop.Run(2);
        Assert.True(hints.HintWidget.ShowingHint);
        hints.DispatchActionOccured(HintType.OpenGarage);
        Assert.False(hints.HintWidget.ShowingHint);
        Assert.True(hints.HasAvailableHint(HintType.PlaceAnyCube));
        Assert.False(hints.AreHintsClearOf(HintType.EnterBuildMode));
    }

    static IContainer MothershipScreens()
    {
        IContainer container = new ContextContainer(new ContextNotifier());
        container.Bind<ICursorMode>().AsSingle<CursorModeController>();
        container.Bind<IDispatchWorldSwitching>().AsSingle<GameModeProvider>();
        container.Bind<IServiceRequestFactory>().AsSingle<ServiceRequestFactory2>();
        container.Bind<GameStateStore>().AsSingle<GuiScreenManager>();
        container.Bind<GuiControllerBase>().AsSingle<GuiScreenManager>();
        container.BindSelf<TopBarGuiScreen>();
        container.BindSelf<CursorLockService>();
        container.BindSelf<InfoDialogPresenter>();
        container.BindSelf<PlayerHud>();
        TopBarGuiScreen topBar = container.Build<TopBarGuiScreen>();
        topBar.topBar = new GameObject("topBar").AddComponent<Mothership.TopBar>();
        topBar.buildModeBar = new GameObject("buildModeBar").AddComponent<Mothership.TopBarBuildMode>();
        GameStateStore screens = container.Build<GameStateStore>();
        screens.RegisterScreens(new GuiScreenBase[] { container.Build<PlayerHud>(), topBar, container.Build<InfoDialogPresenter>() });
        ((GameModeProvider)container.Build<IDispatchWorldSwitching>()).SwitchWorld();
        return container;
    }

    static IContainer BattleScreens()
    {
        IContainer container = new ContextContainer(new ContextNotifier());
        container.Bind<ICursorMode>().AsSingle<CursorModeController>();
        container.Bind<IDispatchWorldSwitching>().AsSingle<GameModeProvider>();
        container.Bind<IPauseMenuController>().AsSingle<PauseMenuController2>(new PauseMenuController2(new TransitionDispatcher()));
        container.Bind<IGuiNavigator>().AsSingle<GuiScreenManager>();
        container.BindSelf<CursorLockService>();
        container.BindSelf<AudioSettings>();
        container.BindSelf<CubeDamageEvents>();
        container.BindSelf<CubeEventsRegistry>();
        container.BindSelf<BattleStartHandler>();
        container.BindSelf<ITargetRegistry>();
        container.BindSelf<PlacementRules>();
        container.BindSelf<TargetRigidbodyRegistry>();
        container.BindSelf<BattleStatusSource>();
        container.Build<IGuiNavigator>().RegisterScreens(new GuiScreenBase[] { container.Build<IPauseMenuController>() as GuiScreenBase });
        return container;
    }

    static void StartBattleWithLocalPlayer(IContainer container, int playerId)
    {
        container.Build<BattleStartHandler>();
        container.Build<CubeDamageEvents>().NotifyWorldConstructed();
        container.Build<BattleStatusSource>().Tick(0.02f);
        container.Build<ITargetRegistry>().RegisterTarget(TargetType.Player, playerId, 0);
        container.Build<ITargetRegistry>().SetLocalPlayerId(playerId);
        container.Build<PlacementRules>().AddTarget(TargetType.Player, playerId);
    }

    static GenericErrorDialogue Dialog(InfoDialogPresenter presenter)
    {
        GenericErrorDialogue dialog = new GameObject("dialog").AddComponent<GenericErrorDialogue>();
        dialog.titleLabel = dialog.gameObject.AddComponent<UILabel>();
        dialog.bodyLabel = new GameObject("body").AddComponent<UILabel>();
        dialog.gameObject.SetActive(false);
        presenter.SetDialog(dialog);
        return dialog;
    }

    static HintController Hints(IContainer container)
    {
        EntityContext context = new EntityContext();
        container.Bind<WeakReference<IEntitySystemContext>>().AsSingle<WeakReference<IEntitySystemContext>>(new WeakReference<IEntitySystemContext>(context));
        container.BindSelf<HintController>();
        HintController hints = container.Build<HintController>();
        FrameTicker ticker = new FrameTicker();
        ticker.Add(hints);
        hints.HintWidget = new GameObject("hint").AddComponent<HintSystemWidget>();
        hints.HintWidget.hintLabel = hints.HintWidget.gameObject.AddComponent<UILabel>();
        hints.HintWidget.HintDuration = 100f;
        Hint placeCube = new Hint
        {
            DisplayText = "place a cube",
            DisplayAfterEvent = HintType.EnterBuildMode,
            DisplayUntilEvent = HintType.PlaceAnyCube,
            PauseAfterEvent = HintType.OpenGarage,
            InitialWaitAfterBecomingAvailable = 0f
        };
        hints.Initialize(new List<Hint> { placeCube }, 1f);
        Assert.Single(context.added);
        return hints;
    }

    sealed class EntityContext : IEntitySystemContext
    {
        public readonly List<IComponent> added = new List<IComponent>();

        public void AddComponent(IComponent component)
        {
            added.Add(component);
        }

        public void RemoveComponent(IComponent component)
        {
            added.Remove(component);
        }
    }
}
