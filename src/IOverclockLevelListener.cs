/*
 * Shows or hides the OverclockLevelView it is given.
 */
using Simulation;

internal interface IOverclockLevelListener
{
    void ShowOverclockLevel(OverclockLevelView view);
    void HideOverclockLevel(OverclockLevelView view);
}
