/*
 * Switches between two registered forge screens indexed by ScreenType. ShowScreen makes the chosen
 * one current and shows it without hiding the previous one, and HideCurrentScreen needs a screen
 * to have been shown first.
 */
using Mothership.Forge;

sealed class ScreenController
{
    internal void ShowScreen(ScreenType screenType)
    {
        currentForge = _Forges[(int)screenType];
        currentForge.Show();
    }

    internal void HideCurrentScreen()
    {
        currentForge.Hide();
    }

    internal bool IsCurrentScreenActive()
    {
        if (currentForge != null)
        {
            return currentForge.IsActive();
        }
        return false;
    }

    internal void RegisterScreen(ScreenType screenType, CubeForge forge)
    {
        _Forges[(int) screenType] = forge;
    }

    CubeForge currentForge;
    /// <summary>
    /// Indexed by (int)ScreenType. Values outside 0 and 1 throw IndexOutOfRangeException.
    /// </summary>
    CubeForge[] _Forges = new CubeForge[2];
}
