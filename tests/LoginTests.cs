using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class LoginTests
{
    public LoginTests()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void L1_AnEmptyUserNameShowsTheErrorDialogAndSendsNothing()
    {
        Assert.True(Program.Load("login"));
        EngineLoop.LoadInput(new[] { "3 click LoginButton" });

        EngineLoop.Run(10);

        Login.Login login = UnityEngine.Object.FindObjectOfType<Login.Login>();
        Assert.True(login.errorDialog.isOpen);
        Assert.False(login.loadingScreen.gameObject.activeSelf);
    }

    [Fact]
    public void L1_ARefusedLoginShowsTheErrorAndRemembersNothing()
    {
        Assert.True(Program.Load("login"));
        EngineLoop.LoadInput(new[] { "3 click username", "4 text bob", "5 click password", "6 text secret", "7 click rememberMe", "9 click LoginButton" });

        EngineLoop.Run(30);

        Login.Login login = UnityEngine.Object.FindObjectOfType<Login.Login>();
        Assert.Equal("bob", login.username.value);
        Assert.True(login.errorDialog.isOpen);
        Assert.False(login.loadingScreen.gameObject.activeSelf);
        Assert.False(PlayerPrefs.HasKey("username"));
        Assert.False(PlayerPrefs.HasKey("password"));
    }

    [Fact]
    public void L1_RememberedNameAndPasswordAreStoredEncryptedAndFillTheFields()
    {
        PlayerPrefs.SetInt("RememberMe", 1);
        PlayerPrefs.SetString("username", StringUtil.Encrypt("bob"));
        PlayerPrefs.SetString("password", StringUtil.Encrypt("secret"));
        Assert.DoesNotContain("bob", PlayerPrefs.GetString("username"));

        Assert.True(Program.Load("login"));
        EngineLoop.Run(3);

        Login.Login login = UnityEngine.Object.FindObjectOfType<Login.Login>();
        Assert.Equal("bob", login.username.value);
        Assert.Equal("secret", login.password.value);
        Assert.True(login.rememberMe.value);
    }

    [Fact]
    public void L1_MaintenanceModeShowsAnErrorThatQuits()
    {
        string temp = Path.Combine(Path.GetTempPath(), "login-maintenance-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(temp, "engine-stand-in", "data"));
        File.WriteAllText(Path.Combine(temp, "engine-stand-in", "data", "clientconfig.json"), "{\"ERR_MAINTENANCE\": \"True\"}");
        ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location + " login --frames 20")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        start.Environment["TMPDIR"] = temp;
        start.Environment["GAME_SERVER_ADDRESS"] = "127.0.0.1:0";

        using (Process process = Process.Start(start))
        {
            string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.Contains("Login::Update Catching error: Error Code: ERR_MAINTENANCE", output);
        }
        Directory.Delete(temp, true);
    }

    [Fact]
    public void L2_AtTheMothershipsStartTheClientConfigIsLoadedFromTheServerAndCached()
    {
        using GameServer server = new GameServer();
        server.Start();
        GameCache.profileData = null;
        Assert.True(Program.Load("mothership"));
        PlayerSettingsStore settings = StartTests.SceneRoot<MainLevel>().container.Build<PlayerSettingsStore>();
        Dictionary<string, string> loaded = null;
        settings.AddValuesListener((values, name) => loaded = values);
        for (int frame = 0; frame < 600 && loaded == null; frame++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }

        Assert.Equal("127.0.0.1", loaded["1518577951"]);
        Assert.Equal("127.0.0.1", settings.GetLocalized("1518577951"));
        Assert.True(settings.GetFlag());
        Assert.True(settings.GetEnabled());
        Assert.Same(GameCache.profileData.Headers, loaded);
        ClientConfig cached = null;
        new AccountInfoRequest().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<ClientConfig>(config => cached = config)).Execute();
        Assert.Same(GameCache.profileData, cached);
    }

    [Fact]
    public void L2_ACodeRedeemedOnTheEnterCodeScreenLoadsTheSession()
    {
        using GameServer server = new GameServer();
        server.Start();
        List<string> logs = new List<string>();
        Application.LogCallback log = (message, stack, type) => { lock (logs) { logs.Add(message); } };
        Application.logMessageReceivedThreaded += log;
        Assert.True(Program.Load("mothership"));
        EngineLoop.Run(3);
        EnterCodeScreen screen = EnterCodeScreen(StartTests.SceneRoot<MainLevel>());
        int frame = Time.frameCount;

        EngineLoop.LoadInput(new[] { (frame + 1) + " click codeInput", (frame + 2) + " text CODE-1", (frame + 3) + " click SubmitButton" });
        StartTests.RunUntil(() => screen.confirmPanel.activeSelf);
        string confirmText = screen.confirmLabel.text;
        EngineLoop.LoadInput(new[] { (Time.frameCount + 1) + " click ConfirmButton" });
        StartTests.RunUntil(() => { lock (logs) { return logs.Contains("1518547126"); } });
        Application.logMessageReceivedThreaded -= log;

        Assert.Equal("CODE-1", screen.codeInput.value);
        Assert.Equal("redeemed", confirmText);
        Assert.False(screen.confirmPanel.activeSelf);
        Assert.Contains("1518547126", logs);
    }

    [Fact]
    public void L2_ARefusedCodeShowsTheServersErrorAndNoConfirmation()
    {
        string defaults = Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), GameServer.ResponsesFileName);
        System.Text.Json.Nodes.JsonObject table = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(defaults)).AsObject();
        table["120"] = System.Text.Json.Nodes.JsonNode.Parse("{\"1\": false, \"4\": \"unknown code\"}");
        string responses = Path.Combine(Path.GetTempPath(), "login-responses-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(responses, table.ToJsonString());
        using GameServer server = new GameServer(null, responses);
        server.Start();
        Assert.True(Program.Load("mothership"));
        EngineLoop.Run(3);
        EnterCodeScreen screen = EnterCodeScreen(StartTests.SceneRoot<MainLevel>());
        int frame = Time.frameCount;

        EngineLoop.LoadInput(new[] { (frame + 1) + " click codeInput", (frame + 2) + " text CODE-2", (frame + 3) + " click SubmitButton" });
        StartTests.RunUntil(() => GameObject.Find("1518591011") != null);
        bool loadingShown = GameObject.Find("1518591011") != null;
        StartTests.RunUntil(() => ErrorWindow.currentMessage != null);
        EngineLoop.Run(5);
        File.Delete(responses);

        Assert.True(loadingShown);
        Assert.Equal("unknown code", ErrorWindow.currentMessage.body);
        Assert.False(screen.confirmPanel.activeSelf);
        Assert.True(GameObject.Find("1518591011") == null);
    }

    static EnterCodeScreen EnterCodeScreen(MainLevel level)
    {
        GameObject holder = new GameObject("EnterCodeScreen");
        holder.transform.SetParent(UnityEngine.Object.FindObjectOfType<MainLevelContext>().transform);
        EnterCodeScreen screen = holder.AddComponent<EnterCodeScreen>();
        screen.codeInput = Part<UIInput>(holder, "codeInput");
        screen.confirmPanel = new GameObject("confirmPanel");
        screen.confirmPanel.transform.SetParent(holder.transform);
        screen.confirmPanel.SetActive(false);
        screen.confirmLabel = Part<UILabel>(screen.confirmPanel, "confirmLabel");
        Part<UIButton>(holder, "SubmitButton").onClick.Add(new EventDelegate(screen.OnSubmitClicked));
        Part<UIButton>(screen.confirmPanel, "ConfirmButton").onClick.Add(new EventDelegate(screen.OnConfirmClicked));
        level.container.Inject(screen);
        return screen;
    }

    static T Part<T>(GameObject parent, string name) where T : Component
    {
        GameObject part = new GameObject(name);
        part.transform.SetParent(parent.transform);
        return part.AddComponent<T>();
    }
}
