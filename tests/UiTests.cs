using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UiTests
{
    public UiTests()
    {
        EngineLoop.Reset();
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
    }

    [Fact]
    public void U1_AnErrorPopupOpensTheInfoDialogOverTheBaseScreenAndClosingItReturns()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainLevel level = StartMothership();
        GenericErrorDialogue dialog = SceneErrorDialogue();
        GuiScreenManager screens = (GuiScreenManager)level.container.Build<GameStateStore>();
        bool? skipped = null;

        level.container.Build<ReplaceErrorPopup>().Show(3, skip => skipped = skip);
        StartTests.RunUntil(() => dialog.isOpen);

        Assert.Equal(GuiScreens.Info, screens.GetCurrentScreen());
        Assert.Equal(ShortCutMode.NoKeyboardInputAllowed, screens.GetShortCutMode());
        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click ErrorDialogueButton" });
        EngineLoop.Run(2);
        Assert.True(skipped);
        screens.HideCurrentScreen();
        Assert.False(dialog.isOpen);
        Assert.True(screens.IsAtBaseScreen());
        Assert.Equal(screens.GetScreenController(screens.GetCurrentScreen()).GetShortCutMode(), screens.GetShortCutMode());
    }

    [Fact]
    public void U1_AScreenThatRefusesToOpenIsRejectedAndTheCurrentScreenStays()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainLevel level = StartMothership();
        GenericErrorDialogue dialog = SceneErrorDialogue();
        GuiScreenManager screens = (GuiScreenManager)level.container.Build<GameStateStore>();
        List<GuiScreens> rejected = new List<GuiScreens>();
        screens.ScreenRequestRejected += rejected.Add;

        EnterCodeScreen enterCode = GarageTests.SceneObject<EnterCodeScreen>(level, "EnterCodeScreen", screen => screen.gameObject.SetActive(false));

        screens.ShowScreen(GuiScreens.Info);
        screens.ShowScreen(GuiScreens.EnterCodeScreen);
        bool enterCodeShown = enterCode.IsActive();
        screens.HideCurrentScreen();

        Assert.Equal(new[] { GuiScreens.Info, GuiScreens.EnterCodeScreen }, rejected);
        Assert.False(dialog.isOpen);
        Assert.True(enterCodeShown);
        Assert.False(enterCode.IsActive());
        Assert.True(screens.IsAtBaseScreen());
    }

    [Fact]
    public void U1_TheMothershipShowsALoadingScreenWhileItsGarageRobotLoads()
    {
        using GameServer server = new GameServer();
        server.Start();
        Assert.True(Program.Load("mothership"));
        GuiScreenManager screens = (GuiScreenManager)StartTests.SceneRoot<MainLevel>().container.Build<GameStateStore>();

        StartTests.RunUntil(() => GameObject.Find("1518550554") != null);
        GenericLoadingScreen loading = GameObject.Find("1518550554").GetComponent<GenericLoadingScreen>();
        Assert.Equal("1518551012", loading.text);
        Assert.Equal(ShortCutMode.NoKeyboardInputAllowed, screens.GetShortCutMode());
        StartTests.RunUntil(() => screens.GetShortCutMode() != ShortCutMode.NoKeyboardInputAllowed);

        Assert.True(GameObject.Find("1518550554") == null);
        Assert.True(screens.IsAtBaseScreen());
    }

    [Fact]
    public void U2_VolumesSetInTheMothershipAreKeptAndAppliedToTheBattlesSoundGroups()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainLevel level = StartMothership();
        AudioSettings audio = level.container.Build<AudioSettings>();
        List<float> masters = new List<float>();
        audio.AddListener((master, music, effects) => masters.Add(master));

        audio.SetMasterVolume(0.3f);
        audio.SetMusicVolume(0.6f);
        audio.Save();
        UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<MainLevelContext>().gameObject);
        EngineLoop.Run(1);
        AudioSettings reloaded = StartMothership().container.Build<AudioSettings>();

        Assert.NotSame(audio, reloaded);
        Assert.Equal(new[] { 0.3f, 0.3f }, masters);
        Assert.True(reloaded.HasStoredValues());
        Assert.Equal(0.3f, reloaded.GetMasterVolume());
        Assert.Equal(0.6f, reloaded.GetMusicVolume());

        UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<MainLevelContext>().gameObject);
        EngineLoop.Run(1);
        MainSimulationSinglePlayerAI battle = StartBattle();
        Fabric.GroupComponent[] groups = { new GameObject("master").AddComponent<Fabric.GroupComponent>(), new GameObject("music").AddComponent<Fabric.GroupComponent>(), new GameObject("effects").AddComponent<Fabric.GroupComponent>() };
        battle.container.Build<IFabricVolumeSettings>().InitializeAndSet(groups[0], groups[1], groups[2]);
        Assert.Equal(new[] { 0.3f, 0.6f, 1f }, new[] { groups[0].Volume, groups[1].Volume, groups[2].Volume });
        battle.container.Build<AudioSettings>().SetEffectsVolume(0.2f);
        Assert.Equal(0.2f, groups[2].Volume);
    }

    [Fact]
    public void U2_AChangedLanguageSwapsTheMothershipsLocalisedTexture()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainLevel level = StartMothership();
        Texture2D english = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        Texture2D french = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        LocalizeTexture localized = GarageTests.SceneObject<LocalizeTexture>(level, "LocalizeTexture", view =>
        {
            view.localeTextures.Add(new LocaleTexture(Localization.language, english));
            view.localeTextures.Add(new LocaleTexture("French", french));
        });
        string before = Localization.language;
        EngineLoop.Run(1);
        Texture atStart = localized.texture.mainTexture;

        Localization.language = "French";
        Texture afterChange = localized.texture.mainTexture;
        Localization.language = before;

        Assert.Same(english, atStart);
        Assert.Same(french, afterChange);
        Assert.Same(english, localized.texture.mainTexture);
    }

    [Fact]
    public void U2_EscapeCannotBeRemappedButAnotherKeyIs()
    {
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
    public void U2_EscapeOpensTheBattlesPauseMenuAndItsQuitChoicesAct()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainSimulationSinglePlayerAI battle = StartBattle();
        PauseMenuWidgetSimulation widget = PauseMenuWidget();
        GuiScreenManager screens = (GuiScreenManager)battle.container.Build<IGuiNavigator>();
        LocalPlayerEntersTheBattle(battle);

        Press("key Escape");
        Assert.True(widget.IsActive());
        Assert.Equal(GuiScreens.PauseMenu, screens.GetCurrentScreen());
        Assert.Equal(ShortCutMode.OnlyEsc, screens.GetShortCutMode());
        Press("click QuitButton");
        Assert.True(widget.confirmQuitDialog.activeSelf);
        Press("click CancelButton");
        Assert.False(widget.IsActive());
        Assert.Equal(ShortCutMode.AllShortCuts, screens.GetShortCutMode());

        Press("key Escape");
        Press("key Escape");
        Assert.False(widget.IsActive());
        Press("key Escape");
        Press("click QuitButton");
        Press("click ConfirmButton");
        StartTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<MainLevelContext>() != null);
        Assert.Null(UnityEngine.Object.FindObjectOfType<MainSimulationSinglePlayerAIContext>());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainLevelContext>());
    }

    [Fact]
    public void U2_EscapeLeavesThePauseMenuShutWhileKeysAreBlockedOrBeforeTheBattleStarts()
    {
        using GameServer server = new GameServer();
        server.Start();
        Assert.True(Program.Load("singleplayer"));
        MainSimulationSinglePlayerAI battle = StartTests.SceneRoot<MainSimulationSinglePlayerAI>();
        PauseMenuWidgetSimulation widget = PauseMenuWidget();
        GuiScreenManager screens = (GuiScreenManager)battle.container.Build<IGuiNavigator>();
        List<GuiScreens> rejected = new List<GuiScreens>();
        screens.ScreenRequestRejected += rejected.Add;

        Assert.Equal(ShortCutMode.NoKeyboardInputAllowed, screens.GetShortCutMode());
        screens.SetShortCutMode(ShortCutMode.AllShortCuts);
        Press("key Escape");
        Assert.Equal(new[] { GuiScreens.PauseMenu }, rejected);
        LocalPlayerEntersTheBattle(battle);
        screens.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        Press("key Escape");
        Assert.Equal(new[] { GuiScreens.PauseMenu }, rejected);
        screens.SetShortCutMode(ShortCutMode.AllShortCuts);
        battle.container.Build<PlacementRules>().Remove(TargetType.Player, battle.container.Build<ITargetRegistry>().GetLocalPlayerId());
        Press("key Escape");

        Assert.Equal(new[] { GuiScreens.PauseMenu, GuiScreens.PauseMenu }, rejected);
        Assert.False(widget.IsActive());
    }

    [Fact]
    public void U3_MovementAndEditingKeysReachTheMothershipsInputComponents()
    {
        using GameServer server = new GameServer();
        server.Start();
        List<string> logs = new List<string>();
        Application.LogCallback log = (message, stack, type) => { lock (logs) { logs.Add(message); } };
        Application.logMessageReceivedThreaded += log;
        StartMothership();
        int frame = Time.frameCount;

        EngineLoop.LoadInput(new[] { (frame + 1) + " axis VERTICAL 1", (frame + 3) + " axis VERTICAL 0", (frame + 4) + " axis PURCHASE_CRATES 1", (frame + 5) + " axis PURCHASE_CRATES 0" });
        EngineLoop.Run(3);
        int moves;
        lock (logs)
        {
            moves = logs.FindAll(line => line == "gti:").Count;
        }
        GenericErrorData beforeCrates = ErrorWindow.currentMessage;
        EngineLoop.Run(3);
        Application.logMessageReceivedThreaded -= log;

        Assert.Equal(1, moves);
        Assert.Null(beforeCrates);
        Assert.Equal("1518535672", ErrorWindow.currentMessage.title);
    }

    [Fact]
    public void U3_KeysAreIgnoredWhileTheCursorTakesNoKeyInput()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainLevel level = StartMothership();
        ICursorMode cursor = level.container.Build<ICursorMode>();

        cursor.PushNoKeyInputMode();
        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " axis PURCHASE_CRATES 1" });
        EngineLoop.Run(2);
        GenericErrorData whileTyping = ErrorWindow.currentMessage;
        cursor.PushFreeMode();
        EngineLoop.Run(1);

        Assert.Null(whileTyping);
        Assert.NotNull(ErrorWindow.currentMessage);
    }

    [Fact]
    public void U3_InABattleTheLocalPlayersControlTypeGivesTheCameraControl()
    {
        using GameServer server = new GameServer();
        server.Start();
        Assert.True(Program.Load("singleplayer"));
        EngineLoop.Run(3);
        CameraAngleTracker tracker = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container.Build<CameraAngleTracker>();
        bool atStart = tracker.IsCameraControlActive();

        StartTests.RunUntil(() => tracker.IsCameraControlActive());

        Assert.False(atStart);
        Assert.True(tracker.IsCameraControlActive());
    }

    [Fact]
    public void U4_AHintShowsAfterItsEventAndIsNotShownAgainOnceCompleted()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainLevel level = StartMothership();
        HintSystemWidget widget = HintWidget(level);
        HintController hints = level.container.Build<HintController>();

        hints.DispatchActionOccured(HintType.EnterBuildMode);
        StartTests.RunUntil(() => widget.ShowingHint);

        Assert.Equal("place a cube", widget.hintLabel.text);
        hints.DispatchActionOccured(HintType.PlaceAnyCube);
        Assert.False(widget.ShowingHint);
        Assert.False(hints.HasAvailableHint(HintType.PlaceAnyCube));

        UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<MainLevelContext>().gameObject);
        EngineLoop.Run(1);
        MainLevel restarted = StartMothership();
        HintSystemWidget reloadedWidget = HintWidget(restarted);
        HintController reloaded = restarted.container.Build<HintController>();
        Assert.NotSame(hints, reloaded);
        Assert.False(reloaded.HasAvailableHint(HintType.PlaceAnyCube));
        reloaded.DispatchActionOccured(HintType.EnterBuildMode);
        EngineLoop.Run(5);
        Assert.False(reloadedWidget.ShowingHint);
    }

    [Fact]
    public void U4_HintsWaitWhileAnotherScreenIsOpenAndPauseOnTheirPauseEvent()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainLevel level = StartMothership();
        HintSystemWidget widget = HintWidget(level);
        GuiScreenManager screens = (GuiScreenManager)level.container.Build<GameStateStore>();
        HintController hints = level.container.Build<HintController>();
        level.container.Build<InfoDialogPresenter>().ShowError(new GenericErrorData("title", "body", "ok"));

        hints.DispatchActionOccured(HintType.EnterBuildMode);
        EngineLoop.Run(5);
        Assert.False(widget.ShowingHint);

        screens.HideCurrentScreen();
        StartTests.RunUntil(() => widget.ShowingHint);
        Assert.True(widget.ShowingHint);
        hints.DispatchActionOccured(HintType.OpenGarage);
        Assert.False(widget.ShowingHint);
        Assert.True(hints.HasAvailableHint(HintType.PlaceAnyCube));
        Assert.False(hints.AreHintsClearOf(HintType.EnterBuildMode));
    }

    static MainLevel StartMothership()
    {
        Assert.True(Program.Load("mothership"));
        EngineLoop.Run(3);
        MainLevel level = StartTests.SceneRoot<MainLevel>();
        return level;
    }

    static MainSimulationSinglePlayerAI StartBattle()
    {
        Assert.True(Program.Load("singleplayer"));
        EngineLoop.Run(3);
        return StartTests.SceneRoot<MainSimulationSinglePlayerAI>();
    }

    static PauseMenuWidgetSimulation PauseMenuWidget()
    {
        return UnityEngine.Object.FindObjectOfType<MainSimulationSinglePlayerAIContext>().GetComponentsInChildren<PauseMenuWidgetSimulation>(true)[0];
    }

    static void LocalPlayerEntersTheBattle(MainSimulationSinglePlayerAI battle)
    {
        MachineSpawner3 machines = battle.container.Build<MachineSpawner3>();
        BattleStatusSource status = battle.container.Build<BattleStatusSource>();
        GuiScreenManager screens = (GuiScreenManager)battle.container.Build<IGuiNavigator>();
        StartTests.RunUntil(() => status.IsBattleActive() && machines.GetMachines().Exists(machine => machine.machineObject.activeSelf) && screens.GetShortCutMode() == ShortCutMode.AllShortCuts);
    }

    static void Press(string input)
    {
        int frame = Time.frameCount;
        EngineLoop.LoadInput(input.StartsWith("key") ? new[] { (frame + 1) + " " + input + " down", (frame + 2) + " " + input + " up" } : new[] { (frame + 1) + " " + input });
        EngineLoop.Run(3);
    }

    static GenericErrorDialogue SceneErrorDialogue()
    {
        return UnityEngine.Object.FindObjectOfType<MainLevelContext>().transform.Find("ErrorDialogue").GetComponent<GenericErrorDialogue>();
    }

    static HintSystemWidget HintWidget(MainLevel level)
    {
        level.container.Build<GameModeProvider>().SwitchToMenu(true);
        return GarageTests.SceneObject<HintSystemWidget>(level, "HintSystemWidget", widget =>
        {
            widget.HintDuration = 100f;
            widget.hints.Add(new Hint
            {
                DisplayText = "place a cube",
                DisplayAfterEvent = HintType.EnterBuildMode,
                DisplayUntilEvent = HintType.PlaceAnyCube,
                PauseAfterEvent = HintType.OpenGarage,
                InitialWaitAfterBecomingAvailable = 0f
            });
        });
    }
}
