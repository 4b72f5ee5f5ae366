namespace PlayMaker
{
    internal sealed class ToggleSidePanelNodeCommandParameters
    {
    }
}
