using System;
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
}
