using System.Collections.Generic;
using Mothership;
using Mothership.Forge;
using Mothership.Inventory;
using Mothership.Recycler;
using Loot;
using Simulation;
using Svelto.SignalChain;
using UnityEngine;
using Xunit;

public class EconomyTests
{
    public EconomyTests()
    {
        EngineLoop.Reset();
    }

    private sealed class SignalRecorder : MonoBehaviour, IChainListener
    {
        public readonly List<object> signals = new List<object>();

        public void Listen(object message)
        {
            signals.Add(message);
        }
    }

    private sealed class BoosterParts : IBoosterActivationComponent, IItemDescriptorComponent, IEnabledComponent
    {
        public int ownerId { get; set; }
        public ItemDescriptor itemDescriptor { get; set; }
        public bool active { get; set; }
    }

    [Fact]
    public void E1_TheCubeSelectorOpensByCategoryAndCountsWhatIsOwnedAndPlaced()
    {
        MainLevel level = GarageTests.StartMothership();
        CubeSelector selector = GarageTests.SceneObject<CubeSelector>(level, "cubeSelector");
        selector.buildConfirmPopup = new GameObject("buildConfirmPopup");
        CubeCategorySelector categories = level.container.Build<CubeCategorySelector>();
        List<CubeCategory> selected = new List<CubeCategory>();
        categories.Changed = selected.Add;
        CubeConfig inventory = level.container.Build<CubeConfig>();
        BadgeEventSource grid = level.container.Build<BadgeEventSource>();
        ItemCountTracker items = level.container.Build<ItemCountTracker>();
        WeaponDescriptor laser = new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Small);

        EngineLoop.Run(2);
        bool visibleAfterStart = selector.IsActive() || selector.gameObject.activeSelf;
        selector.Show();
        categories.Select(CubeCategory.Hardware);
        inventory.AddCubes(new CubeTypeID(7), 4);
        inventory.ReserveCubes(new CubeTypeID(7), 1);
        grid.PlaceCube(new Byte3(1, 0, 1), GarageTests.Cube(level.container.Build<ICubeList>(), 7, 10, laser), new GameObject("7"));
        grid.PlaceCube(new Byte3(2, 0, 1), GarageTests.Cube(level.container.Build<ICubeList>(), 7, 10, laser), new GameObject("7"));

        Assert.False(visibleAfterStart);
        Assert.True(selector.IsActive());
        Assert.Equal(new[] { CubeCategory.Hardware }, selected);
        Assert.Equal(CubeCategory.Hardware, categories.Current);
        Assert.Equal(3u, inventory.GetCubeAvailable(new CubeTypeID(7)));
        Assert.Equal(2u, items.GetItemCount(laser));
        Assert.Equal(new[] { ItemCategory.LaserCannon }, items.GetActiveCategories().ToArray());
    }

    [Fact]
    public void AFourthWeaponCategoryIsOverTheLimitButMoreOfAPlacedOneIsNot()
    {
        MainLevel level = GarageTests.StartMothership();
        BadgeEventSource grid = level.container.Build<BadgeEventSource>();
        ICubeList cubes = level.container.Build<ICubeList>();
        ItemCountTracker items = level.container.Build<ItemCountTracker>();
        ItemCategory[] placed = { ItemCategory.LaserCannon, ItemCategory.PlasmaCannon, ItemCategory.RailGun };
        for (int i = 0; i < placed.Length; i++)
        {
            grid.PlaceCube(new Byte3((byte)i, 0, 0), GarageTests.Cube(cubes, 20u + (uint)i, 10, new WeaponDescriptor(placed[i], ItemSize.Small)), new GameObject("weapon"));
        }

        bool fourthAtLimit = items.IsAtCategoryLimit(new WeaponDescriptor(ItemCategory.TeslaRam, ItemSize.Small));
        bool placedAtLimit = items.IsAtCategoryLimit(new WeaponDescriptor(ItemCategory.RailGun, ItemSize.Small));
        bool overAtThree = items.IsOverCategoryLimit();
        grid.PlaceCube(new Byte3(5, 0, 0), GarageTests.Cube(cubes, 30, 10, new WeaponDescriptor(ItemCategory.TeslaRam, ItemSize.Small)), new GameObject("weapon"));

        Assert.True(fourthAtLimit);
        Assert.False(placedAtLimit);
        Assert.False(overAtThree);
        Assert.True(items.IsOverCategoryLimit());
    }

    [Fact]
    public void E2_ForgingTheCartSendsItsItemsAndEmptiesItWhenTheServerAnswers()
    {
        using GameServer server = new GameServer();
        server.Start();
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        MainLevel level = GarageTests.StartMothership();
        ForgeCart cart = level.container.Build<ForgeCart>();
        GameObject forge = new GameObject("forge");
        ForgeCartLayout layout = forge.AddComponent<ForgeCartLayout>();
        layout.confirmDialog = new GameObject("confirmDialog");
        layout.itemCountLabel = new GameObject("itemCount").AddComponent<UILabel>();
        ForgeCartListener listener = forge.AddComponent<ForgeCartListener>();
        level.container.Inject(layout);
        level.container.Inject(listener);
        cart.AddItemToCart("cube", 7);
        cart.AddItemToCart("cube", 7);
        GameCache.mappingTable = null;

        listener.Listen(new ForgeActionMessage { type = ForgeActionType.ForgeItemsConfirmed });
        bool closed = !layout.confirmDialog.activeSelf;
        uint countWhileSending = cart.itemCount;
        for (int i = 0; i < 400 && cart.itemCount > 0; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }

        Assert.True(closed);
        Assert.Equal(2u, countWhileSending);
        Assert.Equal(0u, cart.itemCount);
        Assert.Equal("0", layout.itemCountLabel.text);
        Assert.Equal(3u, GameCache.mappingTable[7]);
    }

    [Fact]
    public void EmptyingTheForgeCartAsksFirstAndEmptiesOnlyOnConfirm()
    {
        MainLevel level = GarageTests.StartMothership();
        ForgeCart cart = level.container.Build<ForgeCart>();
        GameObject forge = new GameObject("forge");
        ForgeCartLayout layout = forge.AddComponent<ForgeCartLayout>();
        layout.confirmEmptyCartDialog = new GameObject("confirmEmptyCartDialog");
        layout.confirmEmptyCartDialog.SetActive(false);
        layout.itemCountLabel = new GameObject("itemCount").AddComponent<UILabel>();
        ForgeCartListener listener = forge.AddComponent<ForgeCartListener>();
        level.container.Inject(layout);
        level.container.Inject(listener);
        cart.AddItemToCart("cube", 7);
        cart.AddItemToCart("cube", 8);

        listener.Listen(new ForgeActionMessage { type = ForgeActionType.RemoveAllItemsInitiated });
        bool asked = layout.confirmEmptyCartDialog.activeSelf;
        uint countWhileAsking = cart.itemCount;
        listener.Listen(new ForgeActionMessage { type = ForgeActionType.RemoveAllItemsConfirmed });

        Assert.True(asked);
        Assert.Equal(2u, countWhileAsking);
        Assert.Equal(0u, cart.itemCount);
        Assert.Equal("0", layout.itemCountLabel.text);
        Assert.False(layout.confirmEmptyCartDialog.activeSelf);
    }

    [Fact]
    public void E3_TheRecyclerRegistersHidesAndOnShowAsksItsChildrenToRecycle()
    {
        MainLevel level = GarageTests.StartMothership();
        GameObject screen = new GameObject("recycler");
        CubeRecycler recycler = screen.AddComponent<CubeRecycler>();
        level.container.Inject(recycler);
        GameObject child = new GameObject("recycleList");
        child.transform.SetParent(screen.transform);
        SignalRecorder children = child.AddComponent<SignalRecorder>();
        ConfirmRecycleItemsDialog dialog = GarageTests.SceneObject<ConfirmRecycleItemsDialog>(level, "confirmRecycle");

        EngineLoop.Run(2);
        bool hiddenAtStart = !screen.activeSelf && !recycler.IsActive();
        recycler.Show();
        recycler.Listen(new RecyclerCommand { ActionType = RecyclerActionType.RecycleItemsConfirmed });
        recycler.Listen("not a recycle signal");
        dialog.UpdateLabels(3, 12345);
        dialog.Show();

        Assert.True(hiddenAtStart);
        Assert.True(recycler.IsActive());
        Assert.Equal(2, children.signals.Count);
        Assert.IsType<RecycleRequestSignal>(children.signals[0]);
        Assert.Equal(RecyclerActionType.RecycleItemsConfirmed, ((RecyclerCommand)children.signals[1]).ActionType);
        Assert.Equal("12345", dialog.totalRobitsCostLabel.text);
        Assert.True(dialog.gameObject.activeSelf);
    }

    [Fact]
    public void E5_BuyingPremiumWithoutTheStoreOverlayShowsAnErrorAndOpensNothing()
    {
        MainLevel level = GarageTests.StartMothership();
        GameObject button = new GameObject("buyPremium");
        BuyItemButton buy = button.AddComponent<BuyItemButton>();
        level.container.Inject(buy);
        GameStateStore screens = level.container.Build<GameStateStore>();
        ShortCutMode before = screens.GetShortCutMode();
        ErrorWindow.ClearAllMessages();

        ((IChainListener)buy).Listen(ButtonType.PurchasePremium);

        Assert.NotNull(ErrorWindow.currentMessage);
        Assert.Equal(before, screens.GetShortCutMode());
    }

    [Fact]
    public void E4_ACrateHandsOutItsNormalCubesFirstThenItsPremiumOnesWithTheirRarity()
    {
        LootCrate crate = new LootCrate("crate-1", CrateCategory.Gold, CrateSource.DailyLogin, false, new Dictionary<int, string>());
        crate.AddCube(7, 3, CubeRarity.Common, false);
        crate.AddCube(9, 1, CubeRarity.Epic, true);
        crate.AddCube(8, 2, CubeRarity.Rare, false);
        LootCrate.LootCrateCubeInfo second = new LootCrate.LootCrateCubeInfo();
        LootCrate.LootCrateCubeInfo third = new LootCrate.LootCrateCubeInfo();

        crate.GetInfoAboutCube(1, ref second);
        crate.GetInfoAboutCube(2, ref third);

        Assert.Equal(8u, second.cubeID);
        Assert.Equal(2u, second.cubeBatchQuantity);
        Assert.Equal(CubeRarity.Rare, second.rarity);
        Assert.False(second.isPremium);
        Assert.Equal(9u, third.cubeID);
        Assert.Equal(CubeRarity.Epic, third.rarity);
        Assert.True(third.isPremium);
        Assert.False(crate.UnlockPremiumItems());
    }

    [Fact]
    public void E6_AnActiveLocalBoosterRefillsAtItsCategoryBonusAndStopsWhenOff()
    {
        Assert.True(Program.Load("singleplayer"));
        EngineLoop.Run(3);
        MainSimulationSinglePlayerAI root = StartTests.SceneRoot<MainSimulationSinglePlayerAI>();
        ITargetRegistry targets = root.container.Build<ITargetRegistry>();
        targets.RegisterTarget(TargetType.Player, 5, 0);
        targets.RegisterTarget(TargetType.Player, 6, 1);
        targets.SetLocalPlayerId(5);
        GameCache.boosterStats = new Dictionary<ItemCategory, BoosterStatsData> { { ItemCategory.PowerBooster, new BoosterStatsData(4f) } };
        try
        {
            FloatObservable refill = new FloatObservable();
            List<float> rates = new List<float>();
            FloatObserver observer = new FloatObserver(refill);
            observer.AddAction((ref float rate) => rates.Add(rate));
            RefillBoosterEngine engine = root.container.Inject(new RefillBoosterEngine(refill));
            ItemDescriptor booster = new BoosterDescriptor(ItemCategory.PowerBooster, ItemSize.NotAWeapon);
            BoosterParts local = new BoosterParts { ownerId = 5, itemDescriptor = booster };
            BoosterParts remote = new BoosterParts { ownerId = 6, itemDescriptor = booster, active = true };
            engine.Add(new BoosterNode { boosterActivationComponent = remote, item = remote, active = remote });
            engine.Tick(0.1f);
            engine.Add(new BoosterNode { boosterActivationComponent = local, item = local, active = local });
            local.active = true;
            engine.Tick(0.1f);
            engine.Tick(0.1f);
            local.active = false;
            engine.Tick(0.1f);

            Assert.Equal(new[] { 4f, 0f }, rates);
        }
        finally
        {
            GameCache.boosterStats = null;
        }
    }
}
