using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Mothership;
using Mothership.GUI;
using UnityEngine;
using Xunit;

public class GarageTests
{
    public GarageTests()
    {
        EngineLoop.Reset();
    }

    internal static MainLevel StartMothership()
    {
        Assert.True(Program.Load("mothership"));
        EngineLoop.Run(3);
        return StartTests.SceneRoot<MainLevel>();
    }

    internal static MainLevel StartMothershipWithCpuBudget()
    {
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        MainLevel level = StartMothership();
        WaitForCpuBudget(level);
        return level;
    }

    internal static void WaitForCpuBudget(MainLevel level)
    {
        bool budgetKnown = false;
        level.container.Build<CpuBudgetSource>().AddCpuRangeListener((power, max) => budgetKnown = true);
        for (int i = 0; i < 400 && !budgetKnown; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(budgetKnown);
    }

    internal static void AddCubePrefab(uint id)
    {
        GameObject prefab = new GameObject(id.ToString());
        prefab.AddComponent<CubeInstance>().editorCube = new GameObject("editor" + id);
        EngineLoop.AddResource(id.ToString(), prefab);
    }

    internal static T SceneObject<T>(MainLevel level, string name, Action<T> setUp = null) where T : Component
    {
        GameObject holder = new GameObject(name);
        holder.transform.SetParent(UnityEngine.Object.FindObjectOfType<MainLevelContext>().transform);
        T component = holder.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (typeof(Component).IsAssignableFrom(field.FieldType) && field.GetValue(component) == null)
            {
                GameObject part = new GameObject(field.Name);
                part.transform.SetParent(holder.transform);
                field.SetValue(component, part.AddComponent(field.FieldType));
            }
        }
        if (setUp != null)
        {
            setUp(component);
        }
        level.container.Inject(component);
        return component;
    }

    internal static InventoryItem Cube(ICubeList list, uint id, uint cpu, ItemDescriptor descriptor)
    {
        CubeList cubes = (CubeList)list;
        cubes.SetCubeStats(new CubeTypeID(id), 100, 0, false);
        PersistentCubeData data = cubes.CubeTypeDataOf(new CubeTypeID(id)).cubeData;
        data.cpuRating = cpu;
        data.itemDescriptor = descriptor;
        CubeGroup group = new CubeGroup();
        InventoryItem item = new InventoryItem(group, data, new Byte3(0, 0, 0), 0);
        group.SetKineticData(item);
        return item;
    }

    internal static MainLevel StartMothershipReady()
    {
        MainLevel level = StartMothershipWithCpuBudget();
        WaitForGarageSlots(level);
        return level;
    }

    internal static void WaitForGarageSlots(MainLevel level)
    {
        GarageSlotPresenter slots = level.container.Build<GarageSlotPresenter>();
        for (int i = 0; i < 200 && !slots.IsReadyForInteraction(); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(slots.IsReadyForInteraction());
    }

    internal static RobotShopMainView SceneRobotShopView()
    {
        return UnityEngine.Object.FindObjectOfType<MainLevelContext>().transform.Find("RobotShopMainView").GetComponent<RobotShopMainView>();
    }

    internal static GuiScreenManager OpenBuildMode(MainLevel level, out PopupMessageView popup)
    {
        GuiScreenManager screens = (GuiScreenManager)level.container.Build<GameStateStore>();
        popup = UnityEngine.Object.FindObjectOfType<MainLevelContext>().transform.Find("PopupMessageView").GetComponent<PopupMessageView>();
        screens.ShowScreen(GuiScreens.BuildMode);
        return screens;
    }

    [Fact]
    public void G1_BuildModeOpensOnTheMothershipTakesAServerCubeOnAFaceRefusesATakenCellAndLeavesForTheGarage()
    {
        using GameServer server = new GameServer();
        server.Start();
        AddCubePrefab(7);
        MainLevel level = StartMothershipReady();
        MothershipPropActivator props = UnityEngine.Object.FindObjectOfType<MothershipPropActivator>();
        UnityEngine.Object.FindObjectOfType<GarageView>().transform.SetParent(props.garageProp.transform);
        BadgeEventSource grid = level.container.Build<BadgeEventSource>();
        MachineEditorBuilder builder = level.container.Build<MachineEditorBuilder>();
        GridPosition cell = new GridPosition { x = 3, y = 0, z = 3 };
        GridPosition below = new GridPosition { x = 3, y = -1, z = 3 };

        PopupMessageView popup;
        GuiScreenManager screens = OpenBuildMode(level, out popup);
        EngineLoop.Run(1);
        bool opened = screens.GetCurrentScreen() == GuiScreens.BuildMode && props.mothershipProp.activeSelf && !props.garageProp.activeSelf;
        GameObject placed = builder.BuildCubeAtGridPosition(cell, below, CubeFace.Up, new CubeTypeID(7), 0, null, Quaternion.identity);
        bool popupAfterPlacing = popup.IsActive();
        GameObject again = builder.BuildCubeAtGridPosition(cell, below, CubeFace.Up, new CubeTypeID(7), 0, null, Quaternion.identity);
        bool popupOnOverlap = popup.IsActive();
        int countAfterPlacing = grid.GetCubeCount();
        grid.RemoveCube(new Byte3(3, 0, 3));
        screens.ShowScreen(GuiScreens.Garage);

        Assert.True(opened);
        Assert.NotNull(placed);
        Assert.False(popupAfterPlacing);
        Assert.Null(again);
        Assert.True(popupOnOverlap);
        Assert.Equal(1, countAfterPlacing);
        Assert.Equal(0, grid.GetCubeCount());
        Assert.Equal(GuiScreens.Garage, screens.GetCurrentScreen());
        Assert.False(props.mothershipProp.activeSelf);
        Assert.True(props.garageProp.activeSelf);
    }

    [Fact]
    public void G1_MirrorModeTogglesByItsKeyInTheMothershipsBuildModeWorld()
    {
        MainLevel level = StartMothership();
        MirrorModeInput mirror = level.container.Build<MirrorModeInput>();
        string key = ActionNames.For(EditingInputAxis.MIRROR_MODE);
        bool before = mirror.IsMirrorOn();

        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " axis " + key + " 1", (Time.frameCount + 2) + " axis " + key + " 0" });
        EngineLoop.Run(3);

        Assert.Equal(WorldSwitchMode.BuildMode, level.container.Build<IDispatchWorldSwitching>().CurrentWorld);
        Assert.False(before);
        Assert.True(mirror.IsMirrorOn());
    }

    [Fact]
    public void G2_CpuLoadFollowsTheServersCubeRatingsAsCubesArePlacedAndACubeOverTheBudgetIsRefused()
    {
        using GameServer server = new GameServer();
        server.Start();
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        AddCubePrefab(7);
        AddCubePrefab(9);
        MainLevel level = StartMothership();
        HUDCPUPowerGauge gauge = UnityEngine.Object.FindObjectOfType<HUDCPUPowerGauge>();
        WaitForCpuBudget(level);
        WaitForGarageSlots(level);
        BadgeEventSource grid = level.container.Build<BadgeEventSource>();
        MachineEditorBuilder builder = level.container.Build<MachineEditorBuilder>();
        List<uint> loads = new List<uint>();
        level.container.Build<CpuBudgetSource>().AddCpuRatingListener(loads.Add);
        int overCpu = 0;
        level.container.Build<CubePlacementHandler>().SubscribeCpuExceeded(() => overCpu++);
        PopupMessageView popup;
        OpenBuildMode(level, out popup);

        builder.BuildCubeAtGridPosition(new GridPosition { x = 1, y = 0, z = 1 }, new GridPosition { x = 1, y = -1, z = 1 }, CubeFace.Up, new CubeTypeID(7), 0, null, Quaternion.identity);
        builder.BuildCubeAtGridPosition(new GridPosition { x = 2, y = 0, z = 1 }, new GridPosition { x = 2, y = -1, z = 1 }, CubeFace.Up, new CubeTypeID(7), 0, null, Quaternion.identity);
        grid.RemoveCube(new Byte3(1, 0, 1));
        GameObject heavy = builder.BuildCubeAtGridPosition(new GridPosition { x = 3, y = 0, z = 1 }, new GridPosition { x = 3, y = -1, z = 1 }, CubeFace.Up, new CubeTypeID(9), 0, null, Quaternion.identity);

        Assert.Equal(1200u, level.container.Build<ICubeList>().GetCubeCPURating(new CubeTypeID(9)));
        Assert.Equal(new uint[] { 250, 500, 250 }, loads);
        Assert.Equal(1100f / 1200f, gauge.cpuPowerSlider.value, 3);
        Assert.Equal(gauge.validColor, gauge.cpuLoadColor.color);
        Assert.Null(heavy);
        Assert.Equal(1, overCpu);
        Assert.Equal(1, grid.GetCubeCount());
    }

    [Fact]
    public void PlacementIsRefusedWithoutAFaceOnOverlapWhenNoneIsLeftAndBeforeTheCpuBudgetIsKnown()
    {
        MainLevel level = StartMothership();
        PopupMessageView popup = UnityEngine.Object.FindObjectOfType<MainLevelContext>().transform.Find("PopupMessageView").GetComponent<PopupMessageView>();
        EngineLoop.Run(1);
        CubePlacementHandler handler = level.container.Build<CubePlacementHandler>();
        CubeTypeID cube = new CubeTypeID(7);
        List<CubeTypeID> depleted = new List<CubeTypeID>();
        int overCpu = 0;
        handler.SubscribeCubeDepleted(depleted.Add);
        handler.SubscribeCpuExceeded(() => overCpu++);

        bool ghostOnly = handler.TryPlaceCube(cube, new CubePlacementFlags(true, true, false, false));
        bool noFace = handler.TryPlaceCube(cube, new CubePlacementFlags(false, false, false, false));
        bool popupBeforeOverlap = popup.IsActive();
        bool overlap = handler.TryPlaceCube(cube, new CubePlacementFlags(false, true, true, false));
        bool noneLeft = handler.TryPlaceCube(cube, new CubePlacementFlags(false, true, false, false));
        level.container.Build<CubeConfig>().AddCubes(cube, 2);
        bool unknownBudget = handler.TryPlaceCube(cube, new CubePlacementFlags(false, true, false, false));

        Assert.False(ghostOnly || noFace || overlap || noneLeft || unknownBudget);
        Assert.False(popupBeforeOverlap);
        Assert.True(popup.IsActive());
        Assert.Equal(new[] { cube }, depleted);
        Assert.Equal(1, overCpu);
    }

    [Fact]
    public void G3_ThePaintToolChosenByInputTurnsBuildModeIntoThePaintScreenAndBack()
    {
        MainLevel level = StartMothership();
        GameStateProvider tools = level.container.Build<GameStateProvider>();
        PanelController panel = level.container.Build<PanelController>();
        PaintColorScreen paint = level.container.Build<PaintColorScreen>();
        PopupMessageView popup;
        GuiScreenManager screens = OpenBuildMode(level, out popup);
        int frame = Time.frameCount;

        EngineLoop.LoadInput(new[] { (frame + 1) + " axis PAINT_APPLICATOR 1", (frame + 2) + " axis PAINT_APPLICATOR 0" });
        EngineLoop.Run(2);
        screens.ToggleScreenForBuildTool(GuiScreens.BuildMode);
        bool painting = screens.GetCurrentScreen() == GuiScreens.PaintColorSelector && panel.IsPanelVisible();
        TopBarStyle style = ((GuiScreenBase)paint).GetTopBarStyle();
        paint.OpenBuildMode();

        Assert.Equal(GameStateProvider.BuildTool.Paint, tools.GetBuildTool());
        Assert.True(painting);
        Assert.Equal((TopBarStyle)1, style);
        Assert.False(panel.IsPanelVisible());
        Assert.Equal(GuiScreens.BuildMode, screens.GetCurrentScreen());
    }

    [Fact]
    public void SelectingAGarageSlotMakesItCurrentAndTellsTheListenersOnce()
    {
        MainLevel level = StartMothership();
        GarageSlotPresenter slots = level.container.Build<GarageSlotPresenter>();
        List<uint> changes = new List<uint>();
        slots.SubscribeSlotChanged(changes.Add);

        slots.SelectTargetSlot(2);
        slots.SelectTargetSlot(2);

        Assert.Equal(2u, slots.GetCurrentSlotId());
        Assert.Equal(2u, slots.GetSavedSlotId());
        Assert.Equal(new uint[] { 2 }, changes);
    }

    [Fact]
    public void CubesSunkInGarageSlotsAreReservedOnlyWhenKnownAndOwned()
    {
        MainLevel level = StartMothership();
        GarageSlotPresenter slots = level.container.Build<GarageSlotPresenter>();
        CubeConfig inventory = level.container.Build<CubeConfig>();
        ((CubeList)level.container.Build<ICubeList>()).SetCubeStats(new CubeTypeID(7), 100, 0, false);
        ((CubeList)level.container.Build<ICubeList>()).SetCubeStats(new CubeTypeID(8), 100, 0, false);
        inventory.AddCubes(new CubeTypeID(7), 5);
        GarageSlotDependency slot = new GarageSlotDependency(1);
        slot.sunkCubes = new Dictionary<uint, uint> { { 7, 2 }, { 8, 3 }, { 9, 1 } };

        slots.ApplySunkCubes(slot);

        Assert.Equal(3u, inventory.GetCubeAvailable(new CubeTypeID(7)));
        Assert.Equal(0u, inventory.GetCubeReserved(new CubeTypeID(8)));
        Assert.Equal(0u, inventory.GetCubeReserved(new CubeTypeID(9)));
    }

    [Fact]
    public void G4_AClickOnTheCentreRobotButtonMovesTheGaragesRobotToTheMiddleOfTheGrid()
    {
        using GameServer server = new GameServer();
        server.Start();
        AddCubePrefab(7);
        MainLevel level = StartMothershipReady();
        BadgeEventSource grid = level.container.Build<BadgeEventSource>();
        PopupMessageView popup;
        OpenBuildMode(level, out popup);
        level.container.Build<MachineEditorBuilder>().BuildCubeAtGridPosition(new GridPosition { x = 1, y = 0, z = 1 }, new GridPosition { x = 1, y = -1, z = 1 }, CubeFace.Up, new CubeTypeID(7), 0, null, Quaternion.identity);
        Byte3 size = grid.GetWorldSize();
        Byte3 middle = new Byte3((byte)((size.x - 1) / 2), 0, (byte)((size.z - 1) / 2));

        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click CentreRobotButton" });
        EngineLoop.Run(2);

        Assert.True(grid.IsCubeFilled(middle));
        Assert.True(grid.IsCubeEmpty(new Byte3(1, 0, 1)));
        Assert.Equal(1, grid.GetCubeCount());
    }

    internal static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    internal static Dictionary<string, PaletteColor> CubeColours(BadgeEventSource grid)
    {
        Dictionary<string, PaletteColor> colours = new Dictionary<string, PaletteColor>();
        foreach (InventoryItem cube in grid.GetPlayers())
        {
            GameObject cubeObject = grid.GetCubeObject(cube.GridPos);
            Material paint = cubeObject.GetComponent<Renderer>().material;
            colours[cubeObject.name] = new PaletteColor(paint.GetColor("_DiffColor"), paint.GetColor("_SpecColor"));
        }
        return colours;
    }

    [Fact]
    public void G4_ANewSlotBoughtByItsButtonIsListedAndAClickOnASlotLoadsItsRobotInItsPaletteColours()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainLevel level = StartMothershipReady();
        GarageSlotPresenter slots = level.container.Build<GarageSlotPresenter>();
        BadgeEventSource grid = level.container.Build<BadgeEventSource>();
        List<uint> loaded = new List<uint>();
        level.container.Build<MachineLoader>().AddOnLoaded(loaded.Add);
        RunUntil(() => loaded.Count > 0 && level.container.Build<GameStateStore>().GetShortCutMode() != ShortCutMode.NoKeyboardInputAllowed);
        Dictionary<string, PaletteColor> started = CubeColours(grid);

        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click NewGarageButton" });
        RunUntil(() => loaded.Count > 1);
        Dictionary<string, PaletteColor> bought = CubeColours(grid);
        bool listed = GameObject.Find("GarageSlot1") != null;
        uint boughtSlot = slots.GetCurrentSlotId();
        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click GarageSlot0" });
        RunUntil(() => loaded.Count > 2);

        ColorPaletteData palette = GameCache.colorPalette;
        Assert.Equal(new Dictionary<string, PaletteColor> { { "7", palette[1] }, { "27", palette[2] }, { "28", palette[0] }, { "29", palette[0] }, { "10", palette[0] }, { "11", palette[0] } }, started);
        Assert.True(listed);
        Assert.Equal(1u, boughtSlot);
        Assert.Equal(new Dictionary<string, PaletteColor> { { "7", palette[1] }, { "9", palette[2] } }, bought);
        Assert.Equal(new uint[] { 0, 1, 0 }, loaded);
        Assert.Equal(0u, slots.GetCurrentSlotId());
        Assert.Equal(started, CubeColours(grid));
    }

    [Fact]
    public void AGarageSlotPurchaseThatTheServerRefusesShowsItsDialogAndAddsNoSlot()
    {
        string table = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), GameServer.ResponsesFileName));
        string responses = Path.Combine(Path.GetTempPath(), "responses-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(responses, Regex.Replace(table, "\"38\": \\{[^}]*\\}", "\"38\": {}"));
        using GameServer server = new GameServer(null, responses);
        server.Start();
        MainLevel level = StartMothershipReady();
        File.Delete(responses);
        RunUntil(() => GameObject.Find("GarageSlot0") != null);

        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click NewGarageButton" });
        RunUntil(() => ErrorWindow.currentMessage != null);

        Assert.Equal("1518578298", ErrorWindow.currentMessage.title);
        Assert.Equal("1518517737", ErrorWindow.currentMessage.body);
        Assert.Equal(1, level.container.Build<GarageSlotPresenter>().GetSlotCount());
        Assert.Null(GameObject.Find("GarageSlot1"));
    }

    [Fact]
    public void ACubeColourIndexPastThePaletteStopsTheGarageRobotsLoadAtThePalettesIndexer()
    {
        string table = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), GameServer.ResponsesFileName));
        string responses = Path.Combine(Path.GetTempPath(), "responses-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(responses, table.Replace("\"byte[]\": \"AQI=\"", "\"byte[]\": \"BA==\""));
        using GameServer server = new GameServer(null, responses);
        server.Start();
        List<string> logs = new List<string>();
        Application.LogCallback log = (message, stack, type) => { lock (logs) { logs.Add(message); } };
        Application.logMessageReceivedThreaded += log;
        MainLevel level = StartMothershipReady();
        File.Delete(responses);
        List<uint> loaded = new List<uint>();
        level.container.Build<MachineLoader>().AddOnLoaded(loaded.Add);

        RunUntil(() => { lock (logs) { return logs.Exists(message => message.Contains("ArgumentOutOfRangeException")); } });
        EngineLoop.Run(10);
        Application.logMessageReceivedThreaded -= log;

        Assert.Empty(loaded);
        Assert.Equal(0, level.container.Build<BadgeEventSource>().GetCubeCount());
    }

    [Fact]
    public void BuyingARobotBeyondTheGarageSlotLimitShowsTheTooManySlotsDialog()
    {
        MainLevel level = StartMothership();
        RobotShopTransactionView view = UnityEngine.Object.FindObjectOfType<RobotShopTransactionView>();
        RobotShopTransactionPresenter presenter = level.container.Build<RobotShopTransactionPresenter>();
        RobotShopItem robot = new RobotShopItem(new TransactionInfo(4), 1000, 600, new List<SunkCube>());
        bool hidden = !view.tooManySlotsDialog.gameObject.activeSelf;

        presenter.StartPurchase(new PendingTransaction(RobotShopTransactionType.FULL_COST, robot, default(DateTime)));
        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click ShopConfirmButton", (Time.frameCount + 1) + " click ShopPurchaseButton" });
        EngineLoop.Run(2);
        bool shown = view.tooManySlotsDialog.gameObject.activeSelf;
        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click ShopCloseButton" });
        EngineLoop.Run(2);

        Assert.Equal(0u, level.container.Build<GarageSlotPresenter>().GetMaxSlotCount());
        Assert.True(hidden);
        Assert.True(shown);
        Assert.False(view.tooManySlotsDialog.gameObject.activeSelf);
    }

    [Fact]
    public void BuyingARobotAtFullCostAsksToConfirmThenSendsThePurchaseAndReloadsTheGarage()
    {
        string table = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), GameServer.ResponsesFileName));
        string responses = Path.Combine(Path.GetTempPath(), "responses-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(responses, Regex.Replace(table, "(\"66\": \\{\\s*\"74\": \\{\\s*\"long\": )0", "${1}1000"));
        using GameServer server = new GameServer(null, responses);
        server.Start();
        MainLevel level = StartMothershipReady();
        File.Delete(responses);
        RobotShopTransactionView view = UnityEngine.Object.FindObjectOfType<RobotShopTransactionView>();
        GameObject confirm = view.fullCostDialog;
        RobotShopTransactionPresenter presenter = level.container.Build<RobotShopTransactionPresenter>();
        LoadingIconPresenter loading = level.container.Build<LoadingIconPresenter>();
        List<RobotShopTransactionType> bought = new List<RobotShopTransactionType>();
        presenter.AddTransactionListener((info, result) => bought.Add(result.transactionType));
        int reloaded = 0;
        level.container.Build<GarageSlotPresenter>().SubscribeSlotReloaded(() => reloaded++);

        presenter.StartPurchase(new PendingTransaction(RobotShopTransactionType.FULL_COST, new RobotShopItem(new TransactionInfo(4), 200, 100, new List<SunkCube>()), default(DateTime)));
        for (int i = 0; i < 200 && !confirm.activeSelf; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        bool asked = confirm.activeSelf;
        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click ShopConfirmButton" });
        EngineLoop.Run(1);
        bool loadingWhileBuying = loading.isLoading;
        for (int i = 0; i < 200 && reloaded == 0; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }

        Assert.True(asked);
        Assert.Equal("200", view.costLabel.text);
        Assert.True(loadingWhileBuying);
        Assert.False(confirm.activeSelf);
        Assert.Equal(new[] { RobotShopTransactionType.FULL_COST }, bought);
        Assert.Equal(1, reloaded);
    }

    [Fact]
    public void G5_TheRobotShopOpensAndShowsTheRobotChosenForTheModelView()
    {
        MainLevel level = StartMothership();
        RobotShopMainView view = SceneRobotShopView();
        MothershipPropActivator props = UnityEngine.Object.FindObjectOfType<MothershipPropActivator>();
        props.roboshopProp.SetActive(false);
        GameStateStore screens = level.container.Build<GameStateStore>();

        screens.ShowScreen(GuiScreens.RobotShop);
        bool showroom = screens.GetCurrentScreen() == GuiScreens.RobotShop && view.IsActive && !view.IsModelView;
        level.container.Build<MessageEvents>().RaiseMessage(new byte[0], new byte[0], "Walker", 11);

        Assert.True(showroom);
        Assert.True(view.IsModelView);
        Assert.Equal("Walker", props.robotNameLabel.text);
        Assert.True(props.roboshopProp.activeSelf);
    }

    [Fact]
    public void SellingARobotSendsTheSaleClosesTheDialogAndReloadsTheGarage()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainLevel level = StartMothershipReady();
        GarageSlotPresenter slots = level.container.Build<GarageSlotPresenter>();
        SellRobotDialog dialog = SceneObject<SellRobotDialog>(level, "sellRobotDialog");
        LoadingIconPresenter loading = level.container.Build<LoadingIconPresenter>();
        ErrorWindow.ClearAllMessages();

        level.container.Build<SellRobotPresenter>().ShowSellDialog(0);
        bool shown = dialog.gameObject.activeSelf;
        dialog.Sell();
        bool loadingWhileSelling = loading.isLoading;
        for (int i = 0; i < 200 && dialog.gameObject.activeSelf; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        EngineLoop.Run(20);

        Assert.True(shown);
        Assert.True(loadingWhileSelling);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.Null(ErrorWindow.currentMessage);
        Assert.Equal(1, slots.GetSlotCount());
    }
}
