namespace PlayMaker
{
    internal sealed class ToggleAwardPanelNodeCommandParameters
    {
    }
}
