using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Svelto.Context;
using UnityEngine;
using Xunit;

public class StartTests : IDisposable
{
    public StartTests()
    {
        EngineLoop.Reset();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
    }

    private static string RunStart(string scene, int frames)
    {
        string temp = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(temp);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location + " " + scene + " --frames " + frames)
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        start.Environment["TMPDIR"] = temp;
        start.Environment["GAME_SERVER_ADDRESS"] = "127.0.0.1:" + port;
        start.Environment[BattleServerSetting.VariableName] = "127.0.0.1:" + FreePort();
        using (Process process = Process.Start(start))
        {
            string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            Directory.Delete(temp, true);
            return output;
        }
    }

    [Fact]
    public void S1_TheMothershipStartsAndFinishesItsStartUpWithoutAFault()
    {
        string output = RunStart("mothership", 300);

        Assert.Contains("scene mothership started", output);
        Assert.Contains("Warning: 1518535855", output);
        Assert.Contains("Warning: 1518549713", output);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("ran 300 frames", output);
    }

    [Fact]
    public void S2_ATeamDeathmatchBattleStartsOnTheLobbysPlayersAndTicksWithoutAFault()
    {
        string output = RunStart("teamdeathmatch", 300);

        Assert.Contains("lobby joined", output);
        Assert.Contains("scene teamdeathmatch started", output);
        Assert.DoesNotContain("ConnectionFailed", output);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("ran 300 frames", output);
    }

    [Fact]
    public void S3_ASinglePlayerBattleStartsAndTicksWithoutAFault()
    {
        string output = RunStart("singleplayer", 300);

        Assert.Contains("scene singleplayer started", output);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("ran 300 frames", output);
    }

    internal static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    internal static BattleServer StartBattleServer(string data)
    {
        string path = Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, data);
        Environment.SetEnvironmentVariable(BattleServerSetting.VariableName, "127.0.0.1:" + FreePort());
        BattleServer server = new BattleServer(null, path);
        server.Start();
        File.Delete(path);
        return server;
    }

    internal static TRoot SceneRoot<TRoot>() where TRoot : class, ICompositionRoot, new()
    {
        UnityContext<TRoot> context = UnityEngine.Object.FindObjectOfType<UnityContext<TRoot>>();
        return (TRoot)typeof(UnityContext<TRoot>).GetField("_applicationRoot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(context);
    }

    internal static Svelto.IoC.IContainer TeamBattle()
    {
        ((PhotonBaseClient)PhotonRequestQueue.GetInstance().GetDispatcher()).Disconnect();
        Assert.True(Program.Load("teamdeathmatch"));
        return SceneRoot<MainSimulationTeamDeathMatchMode>().container;
    }

    internal static void RunUntilReceived(Type payload, int count)
    {
        string receipt = StringResolver.ResolveString(1518542985) + payload;
        int received = 0;
        Application.LogCallback counter = (message, stackTrace, type) => { if (message == receipt) received++; };
        Application.logMessageReceivedThreaded += counter;
        RunUntil(() => received == count);
        Application.logMessageReceivedThreaded -= counter;
    }

    internal static bool RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 600 && !done(); frame++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
        return done();
    }

    [Fact]
    public void S4_TheWorldSwitchesFromTheMothershipToABattleAndBackThroughThePauseMenu()
    {
        using (GameServer server = new GameServer())
        {
            server.Start();
            Assert.True(Program.Load("mothership"));
            Svelto.IoC.IContainer mothership = SceneRoot<MainLevel>().container;
            RunUntil(() => mothership.Build<GameStateStore>().GetShortCutMode() != ShortCutMode.NoKeyboardInputAllowed);

            GameModeProvider mothershipWorlds = (GameModeProvider)mothership.Build<IDispatchWorldSwitching>();
            EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click BattleButton", (Time.frameCount + 2) + " click TestModeButton" });
            RunUntil(() => UnityEngine.Object.FindObjectOfType<MainLevelContext>() == null);

            Assert.Null(UnityEngine.Object.FindObjectOfType<MainLevelContext>());
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainSimulationSinglePlayerAIContext>());
            Assert.Equal(WorldSwitchMode.SimulationSP, mothershipWorlds.CurrentWorld);

            Svelto.IoC.IContainer battle = SceneRoot<MainSimulationSinglePlayerAI>().container;
            GameModeProvider battleWorlds = (GameModeProvider)battle.Build<IDispatchWorldSwitching>();
            RunUntil(() => battle.Build<BattleStatusSource>().IsBattleActive() && ((GuiScreenManager)battle.Build<IGuiNavigator>()).GetShortCutMode() == ShortCutMode.AllShortCuts);
            Assert.True(battle.Build<CameraAngleTracker>().IsCameraControlActive());
            int frame = Time.frameCount;
            string errors = "";
            Application.LogCallback logged = (message, stackTrace, type) => { if (type == LogType.Error || type == LogType.Exception) errors += message + "\n"; };
            Application.logMessageReceivedThreaded += logged;
            EngineLoop.LoadInput(new[] { (frame + 1) + " key Escape down", (frame + 2) + " key Escape up", (frame + 4) + " click QuitButton", (frame + 6) + " click ConfirmButton" });
            RunUntil(() => UnityEngine.Object.FindObjectOfType<MainSimulationSinglePlayerAIContext>() == null);
            Application.logMessageReceivedThreaded -= logged;

            Assert.Null(UnityEngine.Object.FindObjectOfType<MainSimulationSinglePlayerAIContext>());
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainLevelContext>());
            Assert.Equal(WorldSwitchMode.BuildMode, battleWorlds.CurrentWorld);
            Assert.Equal("", errors);
        }
    }
}
