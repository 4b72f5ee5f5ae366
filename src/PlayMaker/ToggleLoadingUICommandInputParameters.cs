namespace PlayMaker
{
    internal sealed class ToggleLoadingUICommandInputParameters
    {
    }
}
