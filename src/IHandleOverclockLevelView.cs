internal interface IHandleOverclockLevelView
{
    void OnViewAdded(Simulation.OverclockLevelView view);
    void OnViewRemoved(Simulation.OverclockLevelView view);
}
