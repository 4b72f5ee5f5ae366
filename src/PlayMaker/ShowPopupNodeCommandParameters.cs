namespace PlayMaker
{
    internal sealed class ShowPopupNodeCommandParameters
    {
    }
}
