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
            Assert.True(container.Build<IGroundState>().IsGrounded(targets.GetLocalPlayerId()));
        }
    }

    [Fact]
    public void M1_TheGarageLoaderPlacesEachCubeOfTheMachineAtItsCell()
    {
        _server.Dispose();
        _server = new GameServer(null, CurrentMachine(Model(Cell(7, 10, 0, 10), Cell(7, 11, 0, 10))));
        _server.Start();
        Assert.True(Program.Load("mothership"));
        BadgeEventSource cubes = StartTests.SceneRoot<MainLevel>().container.Build<BadgeEventSource>();
        StartTests.RunUntil(() => cubes.GetCubeCount() == 2);

        Assert.Equal(Center(10, 0, 10), cubes.GetCubeObject(new Byte3(10, 0, 10)).transform.position);
        Assert.Equal(Center(11, 0, 10), cubes.GetCubeObject(new Byte3(11, 0, 10)).transform.position);
    }

    [Fact]
    public void ACubeTouchingNoOtherAndAnUnknownCubeTypeAreLeftOutOfTheMachine()
    {
        SpawnedRobot(Cell(7, 10, 0, 10), Cell(7, 11, 0, 10), Cell(7, 14, 0, 10), Cell(99, 10, 1, 10));

        Assert.Equal(new[] { Center(10, 0, 10), Center(11, 0, 10) }, Positions(StartTests.SceneRoot<MainSimulationSinglePlayerAI>().container.Build<MachineSpawner3>().GetMachine("Player")));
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
    public void ARotorRobotOfKeyboardControlTurnsOnTheHorizontalAxis()
    {
        _server.Dispose();
        _server = new GameServer(null, CurrentMachine(Model(Cell(7, 10, 0, 10), Cell(7, 11, 0, 10), Cell(80, 10, 1, 10), Cell(80, 11, 1, 10)), ControlType.KeyboardControl));
        _server.Start();
        Assert.True(Program.Load("singleplayer"));
        Rigidbody rb = SpawnedPlayer().trackedItems[0].primaryRigidbody;

        Hold("HORIZONTAL", 1f);
        EngineLoop.Run(10);

        Assert.True(rb.angularVelocity.y > 0f);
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

    static string CurrentMachine(byte[] model, ControlType control = ControlType.CameraControl)
    {
        return NetworkTests.Responses(table =>
        {
            JsonArray bytes = new JsonArray();
            foreach (byte b in model)
            {
                bytes.Add(b);
            }
            table["42"]["49"] = new JsonObject { ["byte[]"] = bytes };
            table["42"]["59"] = (int)control;
        });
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
}
