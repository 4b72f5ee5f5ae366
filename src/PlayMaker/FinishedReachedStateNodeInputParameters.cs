namespace PlayMaker
{
    internal sealed class FinishedReachedStateNodeInputParameters
    {
    }
}
