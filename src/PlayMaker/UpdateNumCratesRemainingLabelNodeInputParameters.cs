namespace PlayMaker
{
    internal sealed class UpdateNumCratesRemainingLabelNodeInputParameters
    {
    }
}
