using System;
using System.Collections.Generic;
using System.Reflection;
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

    internal static T SceneObject<T>(MainLevel level, string name) where T : Component
    {
        GameObject holder = new GameObject(name);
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

    [Fact]
    public void G1_InBuildModeACubeIsPlacedOnAFaceRefusedOnATakenCellAndDeleted()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainLevel level = StartMothershipWithCpuBudget();
        GuiScreenBase buildMode = level.container.Build<BuildModeScreen>();
        MothershipPropActivator props = new GameObject("props").AddComponent<MothershipPropActivator>();
        props.mothershipProp = new GameObject("mothershipProp");
        level.container.Build<MothershipPropToggle>().SetActivator(props);
        PopupMessageView popup = new GameObject("popup").AddComponent<PopupMessageView>();
        popup.gameObject.SetActive(false);
        PopupMessagePresenter popups = level.container.Build<PopupMessagePresenter>();
        popups.SetPopupView(popup);
        popups.RegisterPopupInfos(new[] { new PopupMessageInfo { Text = "overlap", type = InvalidPlacementType.AttemptPlaceCube_OverlappingCubes } });
        BadgeEventSource grid = level.container.Build<BadgeEventSource>();
        AddCubePrefab(7);
        Cube(level.container.Build<ICubeList>(), 7, 30, null);
        level.container.Build<CubeConfig>().AddCubes(new CubeTypeID(7), 2);
        MachineEditorBuilder builder = level.container.Build<MachineEditorBuilder>();
        GridPosition cell = new GridPosition { x = 3, y = 0, z = 3 };
        GridPosition below = new GridPosition { x = 3, y = -1, z = 3 };

        buildMode.GetOpenResult();
        bool opened = buildMode.IsActive() && props.mothershipProp.activeSelf;
        GameObject placed = builder.BuildCubeAtGridPosition(cell, below, CubeFace.Up, new CubeTypeID(7), 0, null, Quaternion.identity);
        bool popupAfterPlacing = popup.IsActive();
        GameObject again = builder.BuildCubeAtGridPosition(cell, below, CubeFace.Up, new CubeTypeID(7), 0, null, Quaternion.identity);
        int countAfterPlacing = grid.GetCubeCount();
        grid.RemoveCube(new Byte3(3, 0, 3));
        buildMode.Hide();

        Assert.True(opened);
        Assert.NotNull(placed);
        Assert.False(popupAfterPlacing);
        Assert.Null(again);
        Assert.True(popup.IsActive());
        Assert.Equal(1, countAfterPlacing);
        Assert.Equal(0, grid.GetCubeCount());
        Assert.False(buildMode.IsActive());
        Assert.False(props.mothershipProp.activeSelf);
    }

    [Fact]
    public void G2_CpuLoadFollowsTheCubesPlacedAndACubeOverTheBudgetIsRefused()
    {
        using GameServer server = new GameServer();
        server.Start();
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        MainLevel level = StartMothership();
        HUDCPUPowerGauge gauge = SceneObject<HUDCPUPowerGauge>(level, "gauge");
        WaitForCpuBudget(level);
        ICubeList cubes = level.container.Build<ICubeList>();
        BadgeEventSource grid = level.container.Build<BadgeEventSource>();
        List<uint> loads = new List<uint>();
        level.container.Build<CpuBudgetSource>().AddCpuRatingListener(loads.Add);
        CubePlacementHandler handler = level.container.Build<CubePlacementHandler>();
        int overCpu = 0;
        handler.SubscribeCpuExceeded(() => overCpu++);
        Cube(cubes, 9, 1200, null);
        level.container.Build<CubeConfig>().AddCubes(new CubeTypeID(9), 1);

        grid.PlaceCube(new Byte3(1, 0, 1), Cube(cubes, 7, 250, null), new GameObject("7"));
        grid.PlaceCube(new Byte3(2, 0, 1), Cube(cubes, 8, 400, null), new GameObject("8"));
        grid.RemoveCube(new Byte3(1, 0, 1));
        bool heavyPlaced = handler.TryPlaceCube(new CubeTypeID(9), new azp(false, true, false, false));

        Assert.Equal(new uint[] { 250, 650, 400 }, loads);
        Assert.Equal(1100f / 1200f, gauge.cpuPowerSlider.value, 3);
        Assert.Equal(gauge.validColor, gauge.cpuLoadColor.color);
        Assert.False(heavyPlaced);
        Assert.Equal(1, overCpu);
    }

    [Fact]
    public void PlacementIsRefusedWithoutAFaceOnOverlapWhenNoneIsLeftAndBeforeTheCpuBudgetIsKnown()
    {
        MainLevel level = StartMothership();
        PopupMessageView popup = new GameObject("popup").AddComponent<PopupMessageView>();
        popup.gameObject.SetActive(false);
        PopupMessagePresenter popups = level.container.Build<PopupMessagePresenter>();
        popups.SetPopupView(popup);
        popups.RegisterPopupInfos(new[] { new PopupMessageInfo { Text = "overlap", type = InvalidPlacementType.AttemptPlaceCube_OverlappingCubes } });
        CubePlacementHandler handler = level.container.Build<CubePlacementHandler>();
        CubeTypeID cube = new CubeTypeID(7);
        List<CubeTypeID> depleted = new List<CubeTypeID>();
        int overCpu = 0;
        handler.SubscribeCubeDepleted(depleted.Add);
        handler.SubscribeCpuExceeded(() => overCpu++);

        bool ghostOnly = handler.TryPlaceCube(cube, new azp(true, true, false, false));
        bool noFace = handler.TryPlaceCube(cube, new azp(false, false, false, false));
        bool popupBeforeOverlap = popup.IsActive();
        bool overlap = handler.TryPlaceCube(cube, new azp(false, true, true, false));
        bool noneLeft = handler.TryPlaceCube(cube, new azp(false, true, false, false));
        level.container.Build<CubeConfig>().AddCubes(cube, 2);
        bool unknownBudget = handler.TryPlaceCube(cube, new azp(false, true, false, false));

        Assert.False(ghostOnly || noFace || overlap || noneLeft || unknownBudget);
        Assert.False(popupBeforeOverlap);
        Assert.True(popup.IsActive());
        Assert.Equal(new[] { cube }, depleted);
        Assert.Equal(1, overCpu);
    }

    [Fact]
    public void G3_ThePaintScreenOpensItsPanelAndTakesTheTopBarOfTheGarage()
    {
        MainLevel level = StartMothership();
        GuiScreenBase paint = level.container.Build<PaintColorScreen>();
        PanelController panel = level.container.Build<PanelController>();

        bool closedAtStart = paint.IsActive();
        paint.GetOpenResult();
        bool opened = paint.IsActive() && panel.dwg();
        TopBarStyle style = paint.GetTopBarStyle();
        paint.Hide();

        Assert.False(closedAtStart);
        Assert.True(opened);
        Assert.Equal(TopBarStyle.FullScreenInterface, style);
        Assert.False(panel.dwg());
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
    public void G4_BuyingARobotBeyondTheGarageSlotLimitShowsTheTooManySlotsDialog()
    {
        MainLevel level = StartMothership();
        RobotShopTransactionView view = SceneObject<RobotShopTransactionView>(level, "robotShopTransaction");
        view.tooManySlotsDialog.Message = new GameObject("message").AddComponent<UILabel>();
        view.tooManySlotsDialog.gameObject.SetActive(false);
        RobotShopTransactionPresenter presenter = level.container.Build<RobotShopTransactionPresenter>();
        presenter.BindView(view);
        RobotShopItem robot = new RobotShopItem(new TransactionInfo(4), 1000, 600, new List<SunkCube>());

        presenter.StartPurchase(new PendingTransaction(RobotShopTransactionType.FULL_COST, robot, default(DateTime)));
        bool shown = view.tooManySlotsDialog.gameObject.activeSelf;
        view.Close();

        Assert.Equal(0u, level.container.Build<GarageSlotPresenter>().GetMaxSlotCount());
        Assert.True(shown);
        Assert.False(view.tooManySlotsDialog.gameObject.activeSelf);
    }

    [Fact]
    public void G5_TheRobotShopOpensAndShowsTheRobotChosenForTheModelView()
    {
        MainLevel level = StartMothership();
        RoboShopPresenter shop = (RoboShopPresenter)level.container.Build<IUiRouter>();
        RobotShopMainView view = new GameObject("robotShop").AddComponent<RobotShopMainView>();
        view.gameObject.SetActive(false);
        MothershipPropActivator props = new GameObject("props").AddComponent<MothershipPropActivator>();
        props.roboshopProp = new GameObject("roboshopProp");
        props.roboshopProp.SetActive(false);
        props.robotNameLabel = new GameObject("robotName").AddComponent<UILabel>();
        shop.SetMainView(view);
        shop.SetPropActivator(props);
        GuiScreenBase screen = level.container.Build<RobotShopScreen>();

        screen.GetOpenResult();
        bool showroom = screen.IsActive() && !view.IsModelView;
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
        MainLevel level = StartMothershipWithCpuBudget();
        GarageSlotPresenter slots = level.container.Build<GarageSlotPresenter>();
        for (int i = 0; i < 200 && !slots.IsReadyForInteraction(); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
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
