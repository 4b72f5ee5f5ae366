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

        Login.Login login = Object.FindObjectOfType<Login.Login>();
        Assert.True(login.errorDialog.isOpen);
        Assert.False(login.loadingScreen.gameObject.activeSelf);
    }
}
