using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Simulation;
using Simulation.Hardware.Movement.Thruster;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.Factories;
using Svelto.ES;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

public class MovementTests : IDisposable
{
    GameServer _server = new GameServer();

    public MovementTests()
    {
        EngineLoop.Reset();
        Program.AddPlaceholderArt();
        Authentication.User.Initialize("me", "token", "me@example.com", false, null);
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        _server.Start();
    }

    public void Dispose()
    {
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        _server.Dispose();
    }

    [Fact]
    public void M1_TheSinglePlayerBattleSpawnsThePlayersCurrentMachineWithAllItsCubesAtTheSpawnPointSwitchedOn()
    {
        _server.Dispose();
        using (GameServer server = new GameServer(null, CurrentMachine(Model(Cell(7, 10, 0, 10), Cell(8, 10, 1, 10), Cell(9, 11, 0, 10)))))
        {
            server.Start();
            Assert.True(Program.Load("singleplayer"));
            IContainer container = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container;
            GameObject.Find("SpawnPoint").transform.position = new Vector3(30f, 0f, 40f);
            Ground(new Vector3(30f, 0f, 40f));
            MachineContext mine = SpawnedPlayer();
            Rigidbody rb = mine.trackedItems[0].primaryRigidbody;
            EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " axis VERTICAL 1" });
            EngineLoop.Run(3);

            ITargetRegistry targets = container.Build<ITargetRegistry>();
            Assert.Single(container.Build<MachineSpawner3>().GetMachines());
            Assert.Equal(new[] { Center(10, 0, 10), Center(11, 0, 10), Center(10, 1, 10) }, Positions(mine));
            Assert.True(targets.HasLocalPlayer());
            Assert.Equal(targets.GetLocalPlayerId(), mine.ownerIndex);
            Assert.True(mine.machineObject.activeSelf);
            Assert.True(Vector3.Distance(new Vector3(30f, 0f, 40f), rb.position) < 5f);
            Assert.Equal(1f, rb.GetComponent<MachineInputWrapper>().forwardAxis);
            Assert.True(rb.GetComponent<Simulation.IMachineOwnerComponent>().ownedByMe);
            Assert.True(rb.GetComponent<MachineState>().IsVisible());
            Assert.Equal(1f, rb.GetComponent<Simulation.IMachineInputComponent>().machineInput.forwardAxis);
            Assert.True(container.Build<IGroundState>().IsGrounded(mine.ownerIndex));
        }
    }

    [Fact]
    public void M1_TheGarageLoaderPlacesEachCubeOfTheMachineAtItsCell()
    {
        MainLevel level = new MainLevel();
        CubeType(level.container);
        GameObject loadingScreen = new GameObject("loading");
        loadingScreen.AddComponent<GenericLoadingScreen>();
        loadingScreen.SetActive(false);
        ((Svelto.Context.Legacy.GameObjectFactory)level.container.Build<IGameObjectFactory>()).RegisterPrefab(loadingScreen, StringResolver.ResolveString(1518591048));
        MachineLoader loader = level.container.Build<MachineLoader>();
        bool loaded = false;
        for (int frame = 0; frame < 600 && GameCache.colorPalette == null; frame++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }

        loader.LoadMachine(new MachineModel(Model(Cell(7, 10, 0, 10), Cell(7, 11, 0, 10))), () => loaded = true, 3u);
        GenericLoadingScreen shown = UnityEngine.Object.FindObjectOfType<GenericLoadingScreen>();
        EngineLoop.Run(4);

        BadgeEventSource cubes = level.container.Build<BadgeEventSource>();
        Assert.True(loaded);
        Assert.NotNull(shown);
        Assert.True(shown == null);
        Assert.Equal(Center(10, 0, 10), cubes.GetCubeObject(new Byte3(10, 0, 10)).transform.position);
        Assert.Equal(Center(11, 0, 10), cubes.GetCubeObject(new Byte3(11, 0, 10)).transform.position);
    }

    [Fact]
    public void ACubeTouchingNoOtherAndAnUnknownCubeTypeAreLeftOutOfTheMachine()
    {
        Battle battle = new Battle();
        battle.BindSpawning();
        MachineSpawner3 spawner = Players(battle.container, "bob", Model(Cell(7, 10, 0, 10), Cell(7, 11, 0, 10), Cell(7, 14, 0, 10), Cell(99, 10, 1, 10)));

        battle.notifier.NotifyFrameworkInitialized();
        EngineLoop.Run(4);

        Assert.Equal(new[] { Center(10, 0, 10), Center(11, 0, 10) }, Positions(spawner.GetMachine("bob")));
    }

    [Fact]
    public void M2_TheServersRotorRobotHoversAndRisesFasterWhileJumpIsHeld()
    {
        Rigidbody rb = SpawnedRobot(Cell(7, 10, 0, 10), Cell(80, 10, 1, 10));

        EngineLoop.Run(10);
        float hovering = rb.velocity.y;
        Hold("JUMP", 1f);
        EngineLoop.Run(10);

        Assert.True(hovering > 0f);
        Assert.True(rb.velocity.y - hovering > 10 * 9.81f * Time.fixedDeltaTime);
    }

    [Fact]
    public void M3_TheServersThrusterRobotIsPushedAlongTheThrustersFacingWhileForwardIsHeld()
    {
        Rigidbody rb = SpawnedRobot(Cell(7, 10, 0, 10), Cell(81, 10, 0, 9));

        EngineLoop.Run(5);
        Vector3 still = rb.velocity;
        Hold("VERTICAL", 1f);
        EngineLoop.Run(5);

        Assert.Equal(Vector3.zero, still);
        Assert.True(rb.velocity.z > 0f);
        Assert.Equal(0f, rb.velocity.x, 4);
    }

    [Fact]
    public void AThrusterPushesNeitherForTheOtherKeyNorPastItsTopSpeedNorOnceItsCubeIsDestroyed()
    {
        Rigidbody rb = SpawnedRobot(Cell(7, 10, 0, 10), Cell(81, 10, 0, 9));
        ThrusterComponentImplementor thruster = rb.GetComponentInChildren<ThrusterComponentImplementor>();

        Hold("VERTICAL", -1f);
        EngineLoop.Run(5);
        Vector3 backwards = rb.velocity;
        rb.velocity = new Vector3(0f, 0f, thruster.maxVelocity);
        Hold("VERTICAL", 1f);
        EngineLoop.Run(5);
        float atTopSpeed = rb.velocity.z;
        rb.velocity = Vector3.zero;
        thruster.gameObject.SetActive(false);
        EngineLoop.Run(5);

        Assert.Equal(Vector3.zero, backwards);
        Assert.Equal(thruster.maxVelocity, atTopSpeed, 3);
        Assert.Equal(Vector3.zero, rb.velocity);
    }

    [Fact]
    public void M4_TheServersHoverBladeRobotHoversAboveTheGroundAndDrivesForward()
    {
        Rigidbody rb = SpawnedRobot(Cell(7, 10, 1, 10), Cell(82, 10, 0, 10));

        EngineLoop.Run(20);
        Vector3 lifted = rb.velocity;
        Hold("VERTICAL", 1f);
        EngineLoop.Run(20);

        Assert.True(lifted.y > 0f);
        Assert.Equal(0f, lifted.z);
        Assert.True(rb.velocity.z > 0f);
        Assert.True(rb.GetComponentInChildren<CubeHoverBlade>().GetDesiredHoverHeight() > 0f);
    }

    [Fact]
    public void M5_TheServersLegRobotStandsOnTheGroundAndWalksWhileForwardIsHeld()
    {
        Rigidbody rb = SpawnedRobot(Cell(7, 10, 1, 10), Cell(83, 10, 0, 10));

        EngineLoop.Run(20);
        Vector3 standing = rb.velocity;
        Hold("VERTICAL", 1f);
        EngineLoop.Run(20);

        Assert.True(standing.y > 0f);
        Assert.Equal(0f, standing.z);
        Assert.True(rb.velocity.z > 1f);
    }

    [Fact]
    public void MechLegsWalkTheirRobotOnTheGroundAndHoldNothingUpWithNoGroundBeneath()
    {
        Rigidbody rb = SpawnedRobot(Cell(7, 10, 1, 10), Cell(84, 10, 0, 10));

        EngineLoop.Run(20);
        Vector3 standing = rb.velocity;
        Hold("VERTICAL", 1f);
        EngineLoop.Run(20);
        Vector3 walking = rb.velocity;
        rb.velocity = Vector3.zero;
        rb.position += Vector3.up * 200f;
        EngineLoop.Run(20);

        Assert.True(standing.y > 0f);
        Assert.True(walking.z > 1f);
        Assert.True(rb.velocity.y <= 0f);
    }

    [Fact]
    public void M6_TheServersWheelRobotGetsItsWheelColliderAndDrivesUpToTheWheelsTopSpeed()
    {
        Rigidbody rb = SpawnedRobot(Cell(7, 10, 1, 10), Cell(85, 10, 0, 10));
        CubeWheel wheel = rb.GetComponentInChildren<CubeWheel>();

        Hold("VERTICAL", 1f);
        EngineLoop.Run(120);

        float topSpeed = wheel.maxRPM * 2f * Mathf.PI * 0.5f / 60f;
        Assert.Equal(0.5f, wheel.GetComponentInChildren<WheelCollider>().radius);
        Assert.True(rb.velocity.z > topSpeed * 0.9f);
        Assert.True(rb.velocity.z < topSpeed + wheel.driveAcceleration * Time.fixedDeltaTime);
    }

    [Fact]
    public void TheLocalMachineIsGroundedOnlyWhileGroundIsCloseBeneathIt()
    {
        Rigidbody rb = SpawnedRobot(Cell(7, 10, 0, 10), Cell(7, 11, 0, 10));
        IMachineGroundedComponent machine = rb.GetComponent<MachineGroundedMonoBehaviour>();

        EngineLoop.Run(3);
        bool grounded = machine.grounded;
        rb.position += Vector3.up * 20f;
        EngineLoop.Run(2);

        Assert.True(grounded);
        Assert.False(machine.grounded);
    }

    Rigidbody SpawnedRobot(params byte[][] cells)
    {
        _server.Dispose();
        _server = new GameServer(null, CurrentMachine(Model(cells)));
        _server.Start();
        Assert.True(Program.Load("singleplayer"));
        return SpawnedPlayer().trackedItems[0].primaryRigidbody;
    }

    static void Hold(string axis, float value)
    {
        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " axis " + axis + " " + value });
    }

    static MachineContext SpawnedPlayer()
    {
        MachineSpawner3 spawner = StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container.Build<MachineSpawner3>();
        for (int frame = 0; frame < 600 && (spawner.GetMachines().Count == 0 || !spawner.GetMachine("Player").machineObject.activeSelf); frame++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        for (int frame = 0; frame < 600 && spawner.GetMachine("Player").trackedItems[0].primaryRigidbody.isKinematic; frame++)
        {
            EngineLoop.Frame();
        }
        return spawner.GetMachine("Player");
    }

    static void Ground(Vector3 top)
    {
        GameObject ground = new GameObject("ground");
        ground.layer = LayerMasks.LayerIndex12;
        ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
        ground.transform.position = top + Vector3.down * 0.5f;
    }

    static MachineSpawner3 Players(IContainer container, params object[] namesAndModels)
    {
        CubeType(container);
        ConfigurationHub.Machines = new Dictionary<string, MachineData>();
        for (int i = 0; i < namesAndModels.Length; i += 2)
        {
            string name = (string)namesAndModels[i];
            ConfigurationHub.Machines[name] = new MachineData(name, name, (byte[])namesAndModels[i + 1], 0, 0u, false, string.Empty, 0, null, null, ControlType.KeyboardControl);
        }
        return container.Build<MachineSpawner3>();
    }

    static string CurrentMachine(byte[] model)
    {
        JsonObject table = JsonNode.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), GameServer.ResponsesFileName))).AsObject();
        JsonArray bytes = new JsonArray();
        foreach (byte b in model)
        {
            bytes.Add(b);
        }
        table["42"]["49"] = new JsonObject { ["byte[]"] = bytes };
        string path = Path.Combine(Path.GetTempPath(), "responses-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, table.ToJsonString());
        return path;
    }

    static void CubePrefab()
    {
        GameObject prefab = new GameObject("7");
        GameObject editorCube = new GameObject("cube");
        editorCube.AddComponent<BoxCollider>();
        prefab.AddComponent<CubeInstance>().editorCube = editorCube;
        EngineLoop.AddResource("7", prefab);
    }

    static void CubeType(IContainer container)
    {
        CubePrefab();
        CubeList cubes = (CubeList)container.Build<ICubeList>();
        cubes.SetCubeStats(new CubeTypeID(7), 100, 0, false);
        Vector3[] sides = { Vector3.up, Vector3.down, Vector3.left, Vector3.right, Vector3.forward, Vector3.back };
        foreach (Vector3 side in sides)
        {
            cubes.CubeTypeDataOf(new CubeTypeID(7)).cubeData.connectionPoints.Add(new ConnectionPoint(Vector3.zero, side));
        }
    }

    static byte[] Model(params byte[][] cells)
    {
        List<byte> model = new List<byte>();
        foreach (byte[] cell in cells)
        {
            model.AddRange(cell);
        }
        return model.ToArray();
    }

    static byte[] Cell(uint cubeType, byte x, byte y, byte z)
    {
        byte[] cell = new byte[MachinePlan.BYTES_PER_CUBE];
        BitConverter.GetBytes(cubeType).CopyTo(cell, 0);
        cell[4] = x;
        cell[5] = y;
        cell[6] = z;
        return cell;
    }

    static Vector3 Center(byte x, byte y, byte z)
    {
        return AimMath.GridToWorldCenter(new Byte3(x, y, z), TargetType.Player);
    }

    static Vector3[] Positions(MachineContext machine)
    {
        List<Vector3> positions = new List<Vector3>();
        for (int i = 0; i < machine.transforms.Count; i++)
        {
            positions.Add(machine.transforms[i].localPosition);
        }
        positions.Sort((a, b) => (a.x + a.y * 100f + a.z * 10000f).CompareTo(b.x + b.y * 100f + b.z * 10000f));
        return positions.ToArray();
    }

    sealed class Battle
    {
        public readonly ContextNotifier notifier = new ContextNotifier();
        public readonly IContainer container;
        public readonly FrameTicker ticker = new FrameTicker();

        public Battle()
        {
            container = new ContextContainer(notifier);
            container.Bind<ITicker>().AsSingle(ticker);
            container.BindSelf<CeilingInfo>();
            container.BindSelf<CubeEventsRegistry>();
            container.BindSelf<TargetRigidbodyRegistry>();
            container.BindSelf<ITargetRegistry>();
            container.BindSelf<CameraAngleTracker>();
            container.BindSelf<MachineRegistry>();
        }

        public void BindSpawning()
        {
            Listener listener = new Listener();
            container.Bind<IGameObjectFactory>().AsSingle(new Svelto.Context.Legacy.GameObjectFactory(listener));
            container.Bind<IMonoBehaviourFactory>().AsSingle(new Svelto.Context.Legacy.MonoBehaviourFactory(listener));
            container.Bind<Svelto.ServiceLayer.IServiceRequestFactory>().AsSingle<ServiceRequestFactory2>();
            container.Bind<ICubeList>().AsSingle<CubeList>();
            container.Bind<ICubeFactory>().AsSingle<CubeFactory>();
            container.BindSelf<GameObjectPool>();
            container.BindSelf<BuildSettings>();
            container.BindSelf<MachineEvents>();
            container.BindSelf<IMachineBuilder>();
            container.BindSelf<CubePrefabResolver>();
            container.BindSelf<VisibleOnScreenManager>();
            container.BindSelf<PlayerRosterService>();
            container.BindSelf<MachineSpawner3>();
            container.BindSelf<MachineSpawner>();
            container.BindSelf<ServiceLocator>();
            container.BindSelf<GroundHeight>();
            container.BindSelf<FrameworkEvents>();
            container.BindSelf<CrosshairView>();
        }
    }

    sealed class Listener : IUnityContextHierarchyChangedListener
    {
        public void OnMonobehaviourAdded(MonoBehaviour component)
        {
        }

        public void OnMonobehaviourRemoved(MonoBehaviour component)
        {
        }
    }
}
