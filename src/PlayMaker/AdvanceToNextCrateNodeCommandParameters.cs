namespace PlayMaker
{
    internal sealed class AdvanceToNextCrateNodeCommandParameters
    {
    }
}
