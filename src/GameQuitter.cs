using UnityEngine;

internal static class GameQuitter
{
    public static void QuitGame()
    {
        Application.Quit();
    }
}
