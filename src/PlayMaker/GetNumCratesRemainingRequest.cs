namespace PlayMaker
{
    internal sealed class GetNumCratesRemainingRequest
    {
    }
}
