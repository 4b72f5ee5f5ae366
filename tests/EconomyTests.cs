using System.Linq;
using System.Collections.Generic;
using System.IO;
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

    [Fact]
    public void E1_TheInventoryHoldsTheServersCountsAndTheCubeSelectorPicksByCategory()
    {
        using GameServer server = new GameServer();
        server.Start();
        MainLevel level = GarageTests.StartMothership();
        CubeConfig inventory = level.container.Build<CubeConfig>();
        for (int i = 0; i < 600 && inventory.GetCubeOwned(new CubeTypeID(7)) == 0; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        CubeSelector selector = UnityEngine.Object.FindObjectOfType<MainLevelContext>().transform.Find("CubeSelector").GetComponent<CubeSelector>();
        CubeCategorySelector categories = level.container.Build<CubeCategorySelector>();
        List<CubeCategory> selected = new List<CubeCategory>();
        categories.Changed = selected.Add;
        BadgeEventSource grid = level.container.Build<BadgeEventSource>();
        ItemCountTracker items = level.container.Build<ItemCountTracker>();
        WeaponDescriptor laser = new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Small);

        EngineLoop.Run(2);
        bool hiddenAfterStart = !selector.IsActive() && !selector.gameObject.activeSelf;
        selector.Show();
        categories.Select(CubeCategory.Hardware);
        inventory.ReserveCubes(new CubeTypeID(7), 1);
        grid.PlaceCube(new Byte3(1, 0, 1), GarageTests.Cube(level.container.Build<ICubeList>(), 7, 10, laser), new GameObject("7"));
        grid.PlaceCube(new Byte3(2, 0, 1), GarageTests.Cube(level.container.Build<ICubeList>(), 7, 10, laser), new GameObject("7"));
        bool openWhilePicking = selector.IsActive();
        selector.Listen(new CubeTypeID(9));

        Assert.True(hiddenAfterStart);
        Assert.True(openWhilePicking);
        Assert.Equal(new[] { CubeCategory.Hardware }, selected);
        Assert.Equal(2u, inventory.GetCubeOwned(new CubeTypeID(7)));
        Assert.Equal(1u, inventory.GetCubeAvailable(new CubeTypeID(7)));
        Assert.Equal(1u, inventory.GetCubeOwned(new CubeTypeID(9)));
        Assert.Equal(2u, items.GetItemCount(laser));
        Assert.Equal(new[] { ItemCategory.LaserCannon }, items.GetActiveCategories().ToArray());
        Assert.Equal(new CubeTypeID(9), level.container.Build<ICubeHolder>().selectedCubeID);
        Assert.False(selector.IsActive());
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
        grid.PlaceCube(new Byte3(3, 0, 0), GarageTests.Cube(cubes, 23, 10, new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Medium)), new GameObject("weapon"));

        bool fourthAtLimit = items.IsAtCategoryLimit(new WeaponDescriptor(ItemCategory.TeslaRam, ItemSize.Small));
        bool placedAtLimit = items.IsAtCategoryLimit(new WeaponDescriptor(ItemCategory.RailGun, ItemSize.Small));
        bool placedOfAnotherSizeAtLimit = items.IsAtCategoryLimit(new WeaponDescriptor(ItemCategory.PlasmaCannon, ItemSize.Medium));
        bool overAtThree = items.IsOverCategoryLimit();
        grid.PlaceCube(new Byte3(5, 0, 0), GarageTests.Cube(cubes, 30, 10, new WeaponDescriptor(ItemCategory.TeslaRam, ItemSize.Small)), new GameObject("weapon"));

        Assert.True(fourthAtLimit);
        Assert.False(placedAtLimit);
        Assert.False(placedOfAnotherSizeAtLimit);
        Assert.False(overAtThree);
        Assert.True(items.IsOverCategoryLimit());
    }

    private static ForgeCartLayout ForgeScreen(MainLevel level, params ForgeActionType[] buttons)
    {
        GameObject screen = new GameObject("forgeScreen");
        level.container.Inject(screen.AddComponent<NGUIEventRedirector>());
        GameObject forge = new GameObject("forge");
        forge.transform.SetParent(screen.transform);
        ForgeCartLayout layout = forge.AddComponent<ForgeCartLayout>();
        layout.confirmDialog = new GameObject("confirmDialog");
        layout.confirmEmptyCartDialog = new GameObject("confirmEmptyCartDialog");
        layout.confirmEmptyCartDialog.SetActive(false);
        layout.itemCountLabel = new GameObject("itemCount").AddComponent<UILabel>();
        layout.confirmTotalLabel = new GameObject("confirmTotal").AddComponent<UILabel>();
        level.container.Inject(layout);
        level.container.Inject(forge.AddComponent<ForgeCartListener>());
        ForgeCartTotalWidget total = forge.AddComponent<ForgeCartTotalWidget>();
        total.totalRobits = new GameObject("totalRobits").AddComponent<UILabel>();
        total.balanceExceededColour = Color.red;
        total.withinBalanceColour = Color.green;
        level.container.Inject(forge.AddComponent<ForgeCartTotalListener>());
        foreach (ForgeActionType action in buttons)
        {
            GameObject button = new GameObject(action.ToString());
            button.transform.SetParent(forge.transform);
            button.AddComponent<ForgeDoActionButton>().actionType = action;
        }
        return layout;
    }

    [Fact]
    public void E2_TheForgeCartTotalsItsCubesAgainstTheBalanceAndForgingEmptiesItWhenTheServerAnswers()
    {
        string responses = Responses("(\"2\": \\{\\s*\"1\": \\{\\s*\"Dictionary<string,Hashtable>\": \\{\\s*\"7\": \\{)", "${1} \"price\": 40,");
        using GameServer server = new GameServer(null, responses);
        server.Start();
        Dictionary<CubeTypeID, CubeDefinition> cachedTypes = GameCache.cubeTypeLookup;
        GameCache.cubeTypeLookup = null;
        MainLevel level = GarageTests.StartMothership();
        ForgeCart cart = level.container.Build<ForgeCart>();
        cart.AddItemToCart("cube", 7);
        cart.AddItemToCart("cube", 7);
        ForgeCartLayout layout = ForgeScreen(level, ForgeActionType.ForgeItemsInitiate, ForgeActionType.ForgeItemsConfirmed);
        UILabel total = layout.GetComponent<ForgeCartTotalWidget>().totalRobits;
        for (int i = 0; i < 400 && (total.text != "80" || total.color != Color.red); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        File.Delete(responses);
        Color totalColour = total.color;
        layout.confirmDialog.SetActive(false);
        GameCache.mappingTable = null;

        EngineLoop.LoadInput(new[] { (Time.frameCount + 2) + " click ForgeItemsInitiate" });
        EngineLoop.Run(3);
        bool asked = layout.confirmDialog.activeSelf;
        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click ForgeItemsConfirmed" });
        EngineLoop.Run(2);
        bool closed = !layout.confirmDialog.activeSelf;
        for (int i = 0; i < 400 && cart.itemCount > 0; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        for (int i = 0; i < 400 && total.color != Color.green; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        GameCache.cubeTypeLookup = cachedTypes;

        Assert.Equal(Color.red, totalColour);
        Assert.True(asked);
        Assert.Equal("80", layout.confirmTotalLabel.text);
        Assert.True(closed);
        Assert.Equal(0u, cart.itemCount);
        Assert.Equal("0", layout.itemCountLabel.text);
        Assert.Equal("0", total.text);
        Assert.Equal(Color.green, total.color);
        Assert.Equal(3u, GameCache.mappingTable[0x1a]);
    }

    [Fact]
    public void EmptyingTheForgeCartAsksFirstAndEmptiesOnlyOnConfirm()
    {
        MainLevel level = GarageTests.StartMothership();
        ForgeCart cart = level.container.Build<ForgeCart>();
        ForgeCartLayout layout = ForgeScreen(level, ForgeActionType.RemoveAllItemsInitiated, ForgeActionType.RemoveAllItemsConfirmed);
        cart.AddItemToCart("cube", 7);
        cart.AddItemToCart("cube", 8);

        EngineLoop.LoadInput(new[] { (Time.frameCount + 2) + " click RemoveAllItemsInitiated", (Time.frameCount + 4) + " click RemoveAllItemsConfirmed" });
        EngineLoop.Run(3);
        bool asked = layout.confirmEmptyCartDialog.activeSelf;
        uint countWhileAsking = cart.itemCount;
        EngineLoop.Run(2);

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
    public void BuyingPremiumWithoutTheStoreOverlayShowsAnErrorAndOpensNothing()
    {
        MainLevel level = GarageTests.StartMothership();
        GameStateStore screens = level.container.Build<GameStateStore>();
        ShortCutMode before = screens.GetShortCutMode();
        ErrorWindow.ClearAllMessages();

        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click PurchasePremiumButton" });
        EngineLoop.Run(2);

        Assert.NotNull(ErrorWindow.currentMessage);
        Assert.Equal(before, screens.GetShortCutMode());
    }

    private sealed class FsmParameters : IInputParametersProvider
    {
        private readonly object[] _values;

        public FsmParameters(params object[] values)
        {
            _values = values;
        }

        public T GetInputParameters<T>()
        {
            foreach (object value in _values)
            {
                if (value is T)
                {
                    return (T)value;
                }
            }
            return default(T);
        }
    }

    private static string ResponsesWithACrate()
    {
        MemoryStream bytes = new MemoryStream();
        using (BinaryWriter writer = new BinaryWriter(bytes))
        {
            writer.Write(1);
            writer.Write("crate-1");
            writer.Write((int)CrateCategory.Gold);
            writer.Write((int)CrateSource.Shop);
            writer.Write(false);
            writer.Write(0);
            writer.Write(3);
            writer.Write(7u);
            writer.Write(3u);
            writer.Write((int)CubeRarity.Common);
            writer.Write(false);
            writer.Write(9u);
            writer.Write(1u);
            writer.Write((int)CubeRarity.Epic);
            writer.Write(true);
            writer.Write(8u);
            writer.Write(2u);
            writer.Write((int)CubeRarity.Rare);
            writer.Write(false);
        }
        return Responses("\"84\": \\{\\s*\"byte\\[\\]\": \\[[\\s0,]*\\]", "\"84\": { \"byte[]\": [" + string.Join(", ", bytes.ToArray()) + "]");
    }

    private static string Responses(string emptyAnswer, string answer, string source = null)
    {
        string table = File.ReadAllText(source ?? Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), GameServer.ResponsesFileName));
        System.Text.RegularExpressions.Regex empty = new System.Text.RegularExpressions.Regex(emptyAnswer);
        Assert.Matches(empty, table);
        string path = Path.Combine(Path.GetTempPath(), "responses-" + System.Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, empty.Replace(table, answer, 1));
        return path;
    }

    private static string ResponsesWithPurchases(string source)
    {
        return Responses("\"88\": \\{\\s*\"Dictionary<string,Hashtable>\": \\{\\s*\\}", "\"88\": { \"Dictionary<string,Hashtable>\": { \"Premium\": { \"byte:8\": 30, \"byte:13\": 0, \"byte:14\": 0, \"byte:15\": 0 }, \"Cube\": { \"1a\": 12 } }", source);
    }

    private static Dictionary<System.Type, System.Action<IInputParametersProvider>> CrateStateMachineCommands(SalvageCrateScreenController crates)
    {
        Dictionary<System.Type, System.Action<IInputParametersProvider>> commands = new Dictionary<System.Type, System.Action<IInputParametersProvider>>();
        ((ICommandRegistrar)crates).__n7eef728f6e51cfc64743e88e((command, type) => commands[type] = command);
        return commands;
    }

    private static MainLevel StartMothershipUntilTheCrateOpens(GameServer server, string responses, out OpenSalvageCrateDisplay display)
    {
        server.Start();
        GameCache.lootCrates = null;
        MainLevel level = GarageTests.StartMothership();
        display = Object.FindObjectOfType<OpenSalvageCrateDisplay>();
        for (int i = 0; i < 600 && !display.IsActive(); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        File.Delete(responses);
        return level;
    }

    [Fact]
    public void E4_ACrateFromTheServerOpensAtStartUpAndAwardsItsCubesByRarityButNotLockedPremiumOnes()
    {
        string responses = ResponsesWithACrate();
        using GameServer server = new GameServer(null, responses);
        MainLevel level = StartMothershipUntilTheCrateOpens(server, responses, out OpenSalvageCrateDisplay display);
        SalvageCrateScreenController crates = level.container.Build<SalvageCrateScreenController>();
        ICubeList cubes = level.container.Build<ICubeList>();
        GarageTests.Cube(cubes, 7, 10, null);
        GarageTests.Cube(cubes, 8, 10, null);
        GarageTests.Cube(cubes, 9, 10, null);
        Dictionary<System.Type, System.Action<IInputParametersProvider>> fsmCommands = CrateStateMachineCommands(crates);
        List<string> awarded = new List<string>();
        crates.OnCubeAwarded = (name, quantity, rarity) => awarded.Add(quantity + " " + rarity);

        for (int index = 0; index < 3; index++)
        {
            fsmCommands[typeof(PlayMaker.ReceiveSingleCubeNodeInputParameters)](new FsmParameters(index));
        }

        Assert.True(display.IsActive());
        Assert.True(display.stateMachine.enabled);
        Assert.Equal(GuiScreens.OpenSalvageCrateScreen, level.container.Build<GameStateStore>().GetCurrentScreen());
        Assert.Equal(new[] { "3 Common", "2 Rare" }, awarded);

        int frame = Time.frameCount;
        EngineLoop.LoadInput(new[] { (frame + 1) + " click editText", (frame + 2) + " text gg", (frame + 3) + " key Return down", (frame + 4) + " key Return up" });
        EngineLoop.Run(6);
        Assert.False(display.IsActive());
    }

    [Fact]
    public void APremiumPlayerAlsoReceivesTheCratesPremiumCubes()
    {
        string crate = ResponsesWithACrate();
        string responses = ResponsesWithPurchases(crate);
        File.Delete(crate);
        using GameServer server = new GameServer(null, responses);
        MainLevel level = StartMothershipUntilTheCrateOpens(server, responses, out OpenSalvageCrateDisplay display);
        SalvageCrateScreenController crates = level.container.Build<SalvageCrateScreenController>();
        ICubeList cubes = level.container.Build<ICubeList>();
        GarageTests.Cube(cubes, 9, 10, null);
        List<string> awarded = new List<string>();
        crates.OnCubeAwarded = (name, quantity, rarity) => awarded.Add(quantity + " " + rarity);

        CrateStateMachineCommands(crates)[typeof(PlayMaker.ReceiveSingleCubeNodeInputParameters)](new FsmParameters(2));

        Assert.True(level.container.Build<EnemyWaveSystem>().tao());
        Assert.Equal(new[] { "1 Epic" }, awarded);
    }

    [Fact]
    public void E5_PurchasesTheServerReportsAtStartUpGrantPremiumAndSetTheBoughtCubeCounts()
    {
        string responses = ResponsesWithPurchases(null);
        using GameServer server = new GameServer(null, responses);
        server.Start();
        GameCache.mappingTable = null;
        MainLevel level = GarageTests.StartMothership();
        EnemyWaveSystem premium = level.container.Build<EnemyWaveSystem>();
        for (int i = 0; i < 600 && !premium.tao(); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        File.Delete(responses);

        Assert.True(premium.tao());
        Assert.Equal(12u, level.container.Build<CubeConfig>().GetCubeAvailable(new CubeTypeID(26)));
        Assert.Equal(12u, GameCache.mappingTable[26]);
    }

    [Fact]
    public void E6_TheMothershipsLoadoutControllerTakesTheLoadedRobotsOwnedItemsFromTheServer()
    {
        WeaponDescriptor laser = new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Small);
        string responses = Responses("(\"42\": \\{[\\s\\S]*?\"52\": \\{\\s*\"int\\[\\]\": \\[)\\s*\\]", "${1}" + ItemDescriptorKey.GenerateKey(laser) + "]");
        using GameServer server = new GameServer(null, responses);
        server.Start();
        MainLevel level = GarageTests.StartMothership();
        bool loaded = false;
        level.container.Build<MachineLoader>().AddOnLoaded(slot => loaded = true);
        for (int i = 0; i < 600 && !loaded; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        for (int i = 0; i < 100; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        File.Delete(responses);
        SlotIndexList owned = level.container.Build<LoadoutController>().GetOwnedItems();

        Assert.True(loaded);
        Assert.True(owned.Contains(laser));
        Assert.False(owned.Contains(new WeaponDescriptor(ItemCategory.PlasmaCannon, ItemSize.Small)));
    }

    [Fact]
    public void E6_TeleportingFromTheSinglePlayerBattlesPauseMenuDropsTheLocalMachinesItems()
    {
        using GameServer server = new GameServer();
        server.Start();
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        Assert.True(Program.Load("singleplayer"));
        MainSimulationSinglePlayerAI root = StartTests.SceneRoot<MainSimulationSinglePlayerAI>();
        BattleStatusSource status = root.container.Build<BattleStatusSource>();
        for (int i = 0; i < 600 && !status.IsBattleActive(); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        EngineLoop.Run(5);
        PauseMenuWidgetSimulation widget = Object.FindObjectOfType<MainSimulationSinglePlayerAIContext>().GetComponentsInChildren<PauseMenuWidgetSimulation>(true)[0];
        ITargetRegistry targets = root.container.Build<ITargetRegistry>();
        int player = targets.GetLocalPlayerId();
        MachineContext machine = root.container.Build<MachineSpawner3>().GetMachine("Player");
        int cubes = machine.healthState.GetPlayers().Count;

        int frame = Time.frameCount;
        EngineLoop.LoadInput(new[] { (frame + 1) + " key Escape down", (frame + 2) + " key Escape up", (frame + 4) + " click TeleportButton" });
        EngineLoop.Run(3);
        bool menuOpen = widget.IsActive();
        EngineLoop.Run(3);

        Assert.True(menuOpen);
        Assert.True(cubes > 1);
        Assert.False(machine.trackedItems[0].primaryRigidbody.gameObject.activeInHierarchy);
        Assert.Equal(cubes, Object.FindObjectsOfType<Transform>().Count(t => t.name == "debrisPrefabPlayer" + player));
        Assert.False(widget.IsActive());
    }

    [Fact]
    public void E6_ALocalRobotsActiveBoosterRefillsThePowerBarAtItsBonusUntilItIsOff()
    {
        GameCache.boosterStats = null;
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        string responses = NetworkTests.Responses(table => table["42"]["49"] = new System.Text.Json.Nodes.JsonObject { ["byte[]"] = "BwAAAAoACgABHwAAAAoACQAA" });
        using GameServer server = new GameServer(null, responses);
        server.Start();
        Assert.True(Program.Load("singleplayer"));
        PowerModuleEntity booster = null;
        for (int i = 0; i < 600 && (booster == null || GameCache.boosterStats == null); i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
            booster = System.Array.Find(Object.FindObjectsOfType<PowerModuleEntity>(), b => ((IPowerModuleOwnerComponent)b).ownerId >= 0);
        }
        EngineLoop.Run(5);
        File.Delete(responses);
        HUDPowerBar bar = Object.FindObjectOfType<HUDPowerBar>();
        float full = bar.powerValue;

        bar.powerValue = 0f;
        EngineLoop.Frame();
        float boosted = bar.powerValue;
        booster.gameObject.SetActive(false);
        bar.powerValue = 0f;
        EngineLoop.Frame();
        float unboosted = bar.powerValue;

        Assert.Equal(full * (0.1f + 5f) * Time.deltaTime, boosted, 2);
        Assert.Equal(full * 0.1f * Time.deltaTime, unboosted, 2);
    }
}
